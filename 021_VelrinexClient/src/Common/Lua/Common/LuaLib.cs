/*
 * Value type holding an assembly name, an integer version and a LuaLibType; assignment copies it.
 */
using System;

namespace Velrinex.Client.Common.Lua.Common
{
    public struct LuaLib
    {
        public string AssemblyName { get; set; }

        public int Version { get; set; }

        public LuaLibType LibType { get; set; }
    }
}
