/*
 * Returns the first item, or the alternate only when the sequence is empty. A null first item is
 * still returned.
 */
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class EnumerableExtensions
    {
        public static T FirstOr<T>(this IEnumerable<T> source, T alternate)
        {
            foreach (T item in source)
                return item;

            return alternate;
        }
    }
}
