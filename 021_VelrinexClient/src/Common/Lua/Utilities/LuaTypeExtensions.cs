/*
 * Maps the scripting value type enumeration onto the application's field type enumeration.
 */
using System;
using System.Data;

namespace Velrinex.Client.Common.Lua.Utilities
{
    public static class LuaTypeExtensions
    {
        /// <summary>
        /// Converts LuaType to Velrinex eFieldType.
        /// </summary>
        public static Types.eFieldType ToEFieldType(this LuaType type)
        {
            // Any LuaType other than Int, Double or Text reaches the default branch and throws
            // NoNullAllowedException. No value is returned in that case.
            switch(type)
            {
                case LuaType.Int:
                    return Types.eFieldType.Integer;
                case LuaType.Double:
                    return Types.eFieldType.Double;
                case LuaType.Text:
                    return Types.eFieldType.Text;
                default:
                    throw new NoNullAllowedException();
            }
        }
    }
}
