namespace Velrinex.Client.Common.Lua.LuaInterfaces
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// The LuaTable interface.
    /// </summary>
    public interface ILuaTable : IDisposable
    {

        /// <summary>
        /// Gets the keys.
        /// </summary>
        ICollection<object> Keys { get; }

        /// <summary>
        /// Gets the values.
        /// </summary>
        ICollection<object> Values { get; }

        /// <summary>
        /// The this.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        object this[object field] { get; set; }

        /// <summary>
        /// The this.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        object this[string field] { get; set; }

        /// <summary>
        /// The get enumerator.
        /// </summary>
        /// <returns>
        /// The <see cref="IDictionaryEnumerator"/>.
        /// </returns>
        IDictionaryEnumerator GetEnumerator();
    }

    /// <summary>
    /// The LuaFunction interface.
    /// </summary>
    public interface ILuaFunction : IDisposable
    {

        /// <summary>
        /// The call.
        /// </summary>
        /// <param name="args">
        /// The arguments.
        /// </param>
        /// <returns>
        /// The <see cref="object[]"/>.
        /// </returns>
        object[] Call(params object[] args);

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="o">
        /// The o.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool Equals(object o);

        /// <summary>
        /// The get hash code.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        int GetHashCode();

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string ToString();
    }

    /// <summary>
    /// The Lua interface.
    /// </summary>
    public interface ILua : IDisposable
    {

        /// <summary>
        /// Gets the globals.
        /// </summary>
        IEnumerable<string> Globals { get; }

        /// <summary>
        /// Gets a value indicating whether is executing.
        /// </summary>
        bool IsExecuting { get; }

        /// <summary>
        /// The this.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        object this[string fullPath] { get; set; }

        /// <summary>
        /// The close.
        /// </summary>
        void Close();

        /// <summary>
        /// The do file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <returns>
        /// The <see cref="object[]"/>.
        /// </returns>
        object[] DoFile(string fileName);

        /// <summary>
        /// The do string.
        /// </summary>
        /// <param name="chunk">
        /// The chunk.
        /// </param>
        /// <param name="chunkName">
        /// The chunk name.
        /// </param>
        /// <returns>
        /// The <see cref="object[]"/>.
        /// </returns>
        object[] DoString(byte[] chunk, string chunkName = "chunk");

        /// <summary>
        /// The do string.
        /// </summary>
        /// <param name="chunk">
        /// The chunk.
        /// </param>
        /// <param name="chunkName">
        /// The chunk name.
        /// </param>
        /// <returns>
        /// The <see cref="object[]"/>.
        /// </returns>
        object[] DoString(string chunk, string chunkName = "chunk");

        /// <summary>
        /// The get function.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="LuaFunction"/>.
        /// </returns>
        ILuaFunction GetFunction(string fullPath);

        /// <summary>
        /// The get function.
        /// </summary>
        /// <param name="delegateType">
        /// The delegate type.
        /// </param>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="Delegate"/>.
        /// </returns>
        Delegate GetFunction(Type delegateType, string fullPath);

        /// <summary>
        /// The get hook count.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        int GetHookCount();

        /// <summary>
        /// The get number.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="double"/>.
        /// </returns>
        double GetNumber(string fullPath);

        /// <summary>
        /// The get string.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string GetString(string fullPath);

        /// <summary>
        /// The get table.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="LuaTable"/>.
        /// </returns>
        ILuaTable GetTable(string fullPath);

        /// <summary>
        /// The get table.
        /// </summary>
        /// <param name="interfaceType">
        /// The interface type.
        /// </param>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        object GetTable(Type interfaceType, string fullPath);

        /// <summary>
        /// The get table dict.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        Dictionary<object, object> GetTableDict(string fullPath);

        /// <summary>
        /// The get table dict.
        /// </summary>
        /// <param name="table">
        /// The table.
        /// </param>
        /// <returns>
        /// The <see cref="Dictionary"/>.
        /// </returns>
        Dictionary<object, object> GetTableDict(ILuaTable table);

        /// <summary>
        /// The get up value.
        /// </summary>
        /// <param name="funcindex">
        /// The funcindex.
        /// </param>
        /// <param name="n">
        /// The n.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string GetUpValue(int funcindex, int n);

        /// <summary>
        /// The load 'CLR' package.
        /// </summary>
        void LoadCLRPackage();

        /// <summary>
        /// The load file.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <returns>
        /// The <see cref="LuaFunction"/>.
        /// </returns>
        ILuaFunction LoadFile(string fileName);

        /// <summary>
        /// The load string.
        /// </summary>
        /// <param name="chunk">
        /// The chunk.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The <see cref="LuaFunction"/>.
        /// </returns>
        ILuaFunction LoadString(byte[] chunk, string name);

        /// <summary>
        /// The load string.
        /// </summary>
        /// <param name="chunk">
        /// The chunk.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The <see cref="LuaFunction"/>.
        /// </returns>
        ILuaFunction LoadString(string chunk, string name);

        /// <summary>
        /// The new table.
        /// </summary>
        /// <param name="fullPath">
        /// The full path.
        /// </param>
        void NewTable(string fullPath);

        /// <summary>
        /// The pop.
        /// </summary>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        object Pop();

        /// <summary>
        /// The push.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        void Push(object value);

        /// <summary>
        /// The register function.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="function">
        /// The function.
        /// </param>
        /// <returns>
        /// The <see cref="LuaFunction"/>.
        /// </returns>
        ILuaFunction RegisterFunction(string path, MethodBase function);

        /// <summary>
        /// The register function.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="target">
        /// The target.
        /// </param>
        /// <param name="function">
        /// The function.
        /// </param>
        /// <returns>
        /// The <see cref="LuaFunction"/>.
        /// </returns>
        ILuaFunction RegisterFunction(string path, object target, MethodBase function);

        /// <summary>
        /// The register lua class type.
        /// </summary>
        /// <param name="klass">
        /// The klass.
        /// </param>
        /// <param name="luaClass">
        /// The lua class.
        /// </param>
        void RegisterLuaClassType(Type klass, Type luaClass);

        /// <summary>
        /// The register lua delegate type.
        /// </summary>
        /// <param name="delegateType">
        /// The delegate type.
        /// </param>
        /// <param name="luaDelegateType">
        /// The lua delegate type.
        /// </param>
        void RegisterLuaDelegateType(Type delegateType, Type luaDelegateType);

        /// <summary>
        /// The remove debug hook.
        /// </summary>
        void RemoveDebugHook();

        /// <summary>
        /// The set up value.
        /// </summary>
        /// <param name="funcindex">
        /// The funcindex.
        /// </param>
        /// <param name="n">
        /// The n.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string SetUpValue(int funcindex, int n);

        /// <summary>
        /// Converts a object to a ILuaTable
        /// </summary>
        /// <param name="table">
        /// The table.
        /// </param>
        /// <returns>
        /// The <see cref="LuaTable"/>.
        /// </returns>
        ILuaTable ConvertToILuaTable(object table);

        /// <summary>
        /// Checks whether the object is a lua table.
        /// </summary>
        /// <param name="table">
        /// The table.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        bool IsLuaTable(object table);

        /// <summary>
        /// Reports an exception that was already handled to the hosting platform, so it can still
        /// be surfaced or logged even though it did not propagate.
        /// </summary>
        void NotifyPlatformAboutLuaException(Exception handledException);
    }
}
