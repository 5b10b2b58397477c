using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Common.Utils.Helpers
{
    /// <summary>
    /// Helpers for sequences and collections
    /// </summary>
    public static class CollectionHelpers
    {
        /// <summary>
        /// Tests with Equals whether the sequence holds the value; works on untyped collections too.
        /// </summary>
        public static bool Contains(this IEnumerable source, object value)
        {
            return source != null && source.Cast<object>().Any(item => Equals(item, value));
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// A sequence holding just the given item.
        /// </summary>
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        /// <summary>
        /// The value stored under key, or defaultValue when the key is absent.
        /// </summary>
        public static TValue TryFetchValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static TValue? TryFetchValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue? defaultValue) where TValue : struct
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// SelectMany that skips null sources and null inner sequences.
        /// </summary>
        public static IEnumerable<TResult> SelectManyNullSafe<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, IEnumerable<TResult>> selector)
        {
            return source == null ? Enumerable.Empty<TResult>() : source.Where(item => item != null).SelectMany(item => selector(item) ?? Enumerable.Empty<TResult>());
        }
    }
}
