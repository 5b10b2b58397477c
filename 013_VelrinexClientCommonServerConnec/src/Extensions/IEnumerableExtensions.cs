/*
 * Builds the value for an "in" filter from strings, either as one comma-separated string of quoted
 * items or as a list, depending on whether the connector supports JsonEncode, and tests such a
 * value for emptiness.
 */
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Types;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.ServerConnector.Extensions
{
    public static class IEnumerableExtensions
    {
        public static object ToInOperator(this IEnumerable<string> enumerable, IServerConnector connector)
        {
            if (!connector.IsFeatureSupported(Features.JsonEncode))
            {
                string result = string.Empty;
                // Null or empty items are skipped, and every kept item gets quotes and a trailing
                // comma, so {"a", "", "b"} becomes "a","b", here.
                result = (enumerable as string[] ?? enumerable.ToArray()).Where(e => !string.IsNullOrEmpty(e)).Aggregate(result, (current, e) => current + "\"" + e + "\",");
                if (result.Length > 0)
                {
                    result = result.Remove(result.Length - 1, 1);
                }

                return result;
            }
            // Input with no items returns string.Empty, while input holding only empty strings
            // returns an empty list.
            return enumerable.Count() == 0 ? string.Empty : enumerable.Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        public static bool IsInFilterEmpty(this object filterObject, IServerConnector connector)
        {
            // With JsonEncode, any non-list value counts as empty, but an empty list does not.
            return connector.IsFeatureSupported(Features.JsonEncode) ? !(filterObject is List<string>) : string.IsNullOrEmpty(filterObject.ToString());
        }
    }
}
