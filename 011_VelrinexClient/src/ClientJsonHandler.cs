using System;
using System.Globalization;
using System.Linq;

namespace Velrinex.Client
{
    /// <summary>
    /// Reads the values scripts hand to the client (a script's print, the UI handler's values) as
    /// text.
    /// </summary>
    internal static class ClientJsonHandler
    {
        /// <summary>
        /// Nothing gives an empty text, a text stays as it is, a Lua table gives its entries one
        /// per line, any other value its text in the current culture.
        /// </summary>
        public static string ValueFrom(object value)
        {
            if (value == null)
                return string.Empty;

            if (value is string text)
                return text;

            if (value is NLua.LuaTable table)
                return string.Join(Environment.NewLine, table.Values.Cast<object>().Select(ValueFrom));

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
