/*
 * Adapts an NLua interpreter to the client's ILua interface, so shared code can run Lua without
 * referencing NLua directly. One VelrinexLua owns a single NLua.Lua state created in the
 * constructor, and every member forwards to that state. Raw NLua functions and tables handed back
 * to callers are wrapped in VelrinexLuaFunction and VelrinexLuaTable. The methods that take an
 * ILuaTable unwrap it again to reach the underlying LuaTable. Dispose and Close both act on that
 * one shared state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using NLua;
using NLua.Exceptions;

using Velrinex.Client.Common.Lua.LuaInterfaces;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class VelrinexLua : ILua
    {
        /// <summary>
        /// The one interpreter state behind every member; it is created once and never replaced.
        /// </summary>
        private readonly global::NLua.Lua lua;

        public VelrinexLua()
        {
            lua = new global::NLua.Lua(true);
            // Set before any script runs, so strings passing between .NET and the Lua state are
            // converted as UTF-8.
            lua.State.Encoding = Encoding.UTF8;
        }

        public IEnumerable<string> Globals => lua.Globals;

        public bool IsExecuting => lua.IsExecuting;

        public object this[string fullPath]
        {
            get => lua[fullPath];
            set => lua[fullPath] = value;
        }

        public bool IsLuaTable(object table)
        {
            // Accepts both raw NLua tables and tables already wrapped behind ILuaTable, the same
            // two cases ConvertToILuaTable handles.
            if (table is LuaTable) return true;
            if (table is ILuaTable) return true;
            return false;
        }

        public void Dispose() => lua.Dispose();

        public void Close() => lua.Close();

        public object[] DoFile(string fileName) => lua.DoFile(fileName);

        public object[] DoString(byte[] chunk, string chunkName = "chunk") => lua.DoString(chunk, chunkName);

        public object[] DoString(string chunk, string chunkName = "chunk") => lua.DoString(chunk, chunkName);

        public Delegate GetFunction(Type delegateType, string fullPath)
        {
            return lua.GetFunction(delegateType, fullPath);
        }

        public int GetHookCount() => lua.GetHookCount();

        public double GetNumber(string fullPath) => lua.GetNumber(fullPath);

        public string GetString(string fullPath) => lua.GetString(fullPath);

        public object GetTable(Type interfaceType, string fullPath) => lua.GetTable(interfaceType, fullPath);

        /// <summary>
        /// Fetches the raw LuaTable by path and converts it directly, without going through a
        /// VelrinexLuaTable wrapper.
        /// </summary>
        public Dictionary<object, object> GetTableDict(string fullPath) => lua.GetTableDict(lua.GetTable(fullPath));

        public string GetUpValue(int funcindex, int n) => lua.GetUpValue(funcindex, n);

        public void LoadCLRPackage() => lua.LoadCLRPackage();

        public void NewTable(string fullPath)=> lua.NewTable(fullPath);

        public object Pop() => lua.Pop();

        public void Push(object value) => lua.Push(value);

        public void RegisterLuaClassType(Type klass, Type luaClass) => lua.RegisterLuaClassType(klass, luaClass);

        public void RegisterLuaDelegateType(Type delegateType, Type luaDelegateType) => lua.RegisterLuaDelegateType(delegateType, luaDelegateType);

        public void RemoveDebugHook() => lua.RemoveDebugHook();

        public string SetUpValue(int funcindex, int n) => lua.SetUpValue(funcindex, n);

        public ILuaTable ConvertToILuaTable(object table)
        {
            // An ILuaTable is returned unchanged and a raw LuaTable is wrapped. Any other object
            // becomes null through the cast, and the wrapper constructor then throws
            // ArgumentNullException.
            ILuaTable ilt = table as ILuaTable;
            if (ilt != null) return ilt;
            return new VelrinexLuaTable(table as LuaTable);
        }

        public ILuaFunction GetFunction(string fullPath)
        {
            // A path that resolves to no function throws here instead of returning null.
            LuaFunction lf = lua.GetFunction(fullPath) ?? throw new NullReferenceException("Could not locate table '" + fullPath + "'");
            return new VelrinexLuaFunction(lf);
        }

        /// <summary>
        /// If NLua finds no table at the path and returns null, the wrapper constructor throws
        /// ArgumentNullException.
        /// </summary>
        public ILuaTable GetTable(string fullPath) => new VelrinexLuaTable(lua.GetTable(fullPath));

        public Dictionary<object, object> GetTableDict(ILuaTable table)
        {
            // Only VelrinexLuaTable carries the underlying LuaTable needed here; other ILuaTable
            // implementations are rejected.
            if (!(table is VelrinexLuaTable)) throw new ArgumentException("Wrong argument type");
            VelrinexLuaTable mlt = (VelrinexLuaTable) table;
            return lua.GetTableDict(mlt.LuaTable);
        }

        public ILuaFunction LoadFile(string fileName)
        {
            // The chunk is compiled but not run; the caller runs it later through Call on the
            // returned wrapper.
            return new VelrinexLuaFunction(lua.LoadFile(fileName));
        }

        public ILuaFunction LoadString(byte[] chunk, string name)
        {
            return new VelrinexLuaFunction(lua.LoadString(chunk, name));
        }

        public ILuaFunction LoadString(string chunk, string name)
        {
            return new VelrinexLuaFunction(lua.LoadString(chunk, name));
        }

        public ILuaFunction RegisterFunction(string path, MethodBase function)
        {
            return new VelrinexLuaFunction(lua.RegisterFunction(path, function));
        }

        public ILuaFunction RegisterFunction(string path, object target, MethodBase function)
        {
            return new VelrinexLuaFunction(lua.RegisterFunction(path, target, function));
        }

        public void NotifyPlatformAboutLuaException(Exception handledException)
        {
        }
    }
}
