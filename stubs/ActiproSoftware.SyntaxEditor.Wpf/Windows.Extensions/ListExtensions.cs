// Stand-in for the vendor's shared classes (see ActiproSoftware.SyntaxEditor.Wpf.csproj): helpers
// that add to and remove from any list.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Extensions
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                list.Add(item);
            }
        }

        /// <summary>Removes every item that matches; returns how many were removed.</summary>
        public static int RemoveAll<T>(this IList<T> list, Predicate<T> match)
        {
            var removed = 0;
            for (var i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removed++;
                }
            }

            return removed;
        }
    }
}
