using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Velrinex.Client.Common.DataLayer.Json;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2
{
    /// <summary>
    /// Reads the calendar's stored view settings: a JSON object parsed into a JsonElement, whose
    /// properties are its child elements, each with a name and a value.
    /// </summary>
    public static class JsonElementPropertyExtensions
    {
        public static bool HasProperty(this IJsonElement element, string name)
        {
            return FindProperty(element, name) != null;
        }

        /// <summary>
        /// Throws like Convert.ToDouble when the property is missing or not a number; callers check
        /// HasProperty first.
        /// </summary>
        public static double GetDoubleProperty(this IJsonElement element, string name)
        {
            return Convert.ToDouble(FindProperty(element, name)?.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null for a missing property and an empty string for a null value.
        /// </summary>
        public static string GetStringProperty(this IJsonElement element, string name)
        {
            return FindProperty(element, name)?.ValueString;
        }

        /// <summary>
        /// The items of an array property, each an element of its own; none for a missing property.
        /// </summary>
        public static IEnumerable<IJsonElement> GetArrayProperty(this IJsonElement element, string name)
        {
            return (IEnumerable<IJsonElement>)FindProperty(element, name)?.Elements ?? Enumerable.Empty<IJsonElement>();
        }

        private static IJsonElement FindProperty(IJsonElement element, string name)
        {
            return element?.Elements?.FirstOrDefault(child => string.Equals(child.Name, name, StringComparison.Ordinal));
        }
    }
}
