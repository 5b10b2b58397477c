namespace Velrinex.Client.Common.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;

    public static class ObjectExtensions
    {
        /// <summary>
        /// The type's name as written in C#, with its generic arguments, e.g. "List&lt;String&gt;".
        /// </summary>
        public static string NiceName(this Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }

            var name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return $"{name}<{string.Join(", ", type.GetGenericArguments().Select(NiceName))}>";
        }

        /// <summary>
        /// Adds the given values as members of the object and hands the object back.
        /// </summary>
        public static ExpandoObject Import(this ExpandoObject expando, IDictionary<string, object> values)
        {
            var members = (IDictionary<string, object>)expando;
            foreach (var pair in values)
            {
                members[pair.Key] = pair.Value;
            }

            return expando;
        }

        /// <summary>
        /// Passes the value to the given function and returns what it returns, e.g.
        /// <c>Compute().Let(x => cache[key] = x)</c>.
        /// </summary>
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> func)
        {
            return func(value);
        }

        /// <summary>
        /// Whether the value equals one of the given values (Equals of the type).
        /// </summary>
        public static bool IsIn<T>(this T value, params T[] values)
        {
            return values != null && values.Contains(value);
        }

        /// <summary>
        /// The value as a time of day: a TimeSpan as it is, a DateTime's time of day, anything
        /// else parsed from its text ("07:30" gives 07:30:00); text that is no time throws.
        /// </summary>
        public static TimeSpan ToTimeSpan(this object value)
        {
            if (value is TimeSpan time)
            {
                return time;
            }
            if (value is DateTime date)
            {
                return date.TimeOfDay;
            }
            return TimeSpan.Parse(Convert.ToString(value));
        }

        /// <summary>
        /// The time as text the way a time field reads it back ("07:30:00").
        /// </summary>
        public static string ToTimeString(this TimeSpan time)
        {
            return time.ToString();
        }
    }
}
