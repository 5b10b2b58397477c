/*
 * Builds a list right away that holds each source item's Clone() result, cast back to T.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CloneUtilities
{
    internal static class CloneExtensions
    {
        public static IEnumerable<T> CloneAll<T>(this IEnumerable<T> source) where T : ICloneable
        {
            return source.Select(item => (T)item.Clone()).ToList();
        }
    }
}
