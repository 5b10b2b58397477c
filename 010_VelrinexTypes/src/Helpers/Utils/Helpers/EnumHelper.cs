/*
 * Parses text into a value of enum type T, falling back to an optional default or throwing, and
 * lists every value of T.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Types.Helpers.Utils.Helpers
{
    public static class EnumHelper<T> where T : struct, IConvertible
    {
        public static T GetEnumFromString(string input, T? defaultValue = null)
        {
            // The struct and IConvertible constraint still admits types such as int, so this check
            // runs at call time.
            if (!typeof(T).IsEnum)
            {
                throw new Exception(string.Format("{1} must be an enum type", 0, typeof(T).Name));
            }

            // Case is ignored, so "red" and "Red" give the same value.
            if (Enum.TryParse(input, true, out T result))
            {
                return result;
            }

            if (defaultValue != null)
            {
                return (T)defaultValue;
            }

            throw new Exception("Value \"" + input + "\" was not found in \"" + typeof(T).Name + "\" enum");
        }

        public static IEnumerable<T> GetValues()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
