/*
 * Wraps an NLua function so callers can invoke it through ILuaFunction, and routes each call
 * through UIThread.Invoke. Equality, hashing, text and disposal pass straight to the wrapped
 * function.
 */
using System;

using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.Utility;
using NLua;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public class VelrinexLuaFunction : ILuaFunction
    {
        private readonly LuaFunction luaFunction;

        public LuaFunction LuaFunction => luaFunction;

        public VelrinexLuaFunction(LuaFunction luaFunction)
        {
            if (luaFunction == null) throw new NullReferenceException();
            this.luaFunction = luaFunction;
        }

        public object[] Call(params object[] args)
        {
            object[] retVal = null;
            // The closure captures the result, so retVal stays null unless the delegate has run by
            // the time Invoke returns.
            UIThread.Invoke(new Action(() => retVal = luaFunction.Call(args)), false);
            return retVal;
        }

        public override bool Equals(object obj) => luaFunction.Equals(obj);

        public override int GetHashCode() => luaFunction.GetHashCode();

        public override string ToString() => luaFunction.ToString();

        public void Dispose() => luaFunction.Dispose();
    }
}
