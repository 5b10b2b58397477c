/*
 * Turns a stage name string into a LuaLibType.
 */
using System;

namespace Velrinex.Client.Common.Lua.Common
{
    public static class LuaLibTypeExtensions
    {
        public static LuaLibType ToLuaLibType(this string luaLibTypeStr)
        {
            // Only "alpha" and "beta" are matched, in any letter case; every other string falls
            // back to Release, so "BETA" gives Beta and "stable" or "" gives Release. A null
            // string throws, because Equals is called on it.
            if (luaLibTypeStr.Equals("alpha", StringComparison.OrdinalIgnoreCase))
                return LuaLibType.Alpha;
            else if (luaLibTypeStr.Equals("beta", StringComparison.OrdinalIgnoreCase))
                return LuaLibType.Beta;
            else
                return LuaLibType.Release;
        }
    }
}
