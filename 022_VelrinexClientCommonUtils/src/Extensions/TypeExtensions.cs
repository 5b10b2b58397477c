/*
 * Adds Is and IsNot to any value, testing it against a params list through
 * CollectionHelpers.Contains, as in x.Is(1, 2, 3).
 */
using System;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Utils.Extensions
{
    public static class TypeExtensions
    {
        public static bool Is<T>(this T x, params T[] items) => CollectionHelpers.Contains(items, x);
        public static bool IsNot<T>(this T x, params T[] items) => !x.Is(items);
    }
}
