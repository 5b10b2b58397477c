/*
 * Holds cached objects under arbitrary keys in one thread-safe dictionary. Helper methods treat an
 * entry as a group: a List<T>, a dictionary keyed by a sub key, or a two-level dictionary keyed by
 * sub key and then sub-sub key. Insert methods create the group on first use, and later inserts
 * must use the same generic types or the type check throws. Getters return null or default for a
 * missing key, except GetEnumerableGroup, which throws. Two-level operations and the sub-key
 * Remove run under one lock object.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Velrinex.Client.Common.ServerConnector.Cache
{
	public class CacheManager
	{
		/// <summary>
		/// Keys are compared with the key object's Equals and GetHashCode, so the string constants
		/// below match by value.
		/// </summary>
		private readonly ConcurrentDictionary<object, object> _cache;
		/// <summary>
		/// Guards the check-then-act sequences on two-level groups and in the sub-key Remove, so
		/// that two callers cannot both build the inner dictionary for the same sub key.
		/// </summary>
		private readonly object _lockObj = new object();

		/// <summary>
		///     Cachekey für Filterliste 
		/// </summary>
		public const string Filters = "filters";

		/// <summary>
		///     Cachekey für Designliste
		/// </summary>
		public const string Designs = "designs";

		/// <summary>
		///     Cachekey für Variableliste
		/// </summary>
		public const string Variables = "variables";

		/// <summary>
		///     Cachekey für Designeinstellungen eines bestimmten Designs
		/// </summary>
		public const string DesignByNameSettings = "designbynamesettings";

		/// <summary>
		///     Cachekey für die Berechnungsfelder
		/// </summary>
		public const string ExpressionFields = "expressionfields";

		/// <summary>
		///     Cachekey für eine liste mit Funktionen, die im Summenfeld bereitstehen.
		/// </summary>
		public const string SummaryExtensions = "summaryextensions";

		/// <summary>
		///		Cachekey für die aktuelle Serverversion
		/// </summary>
		public const string ServerVersion = "serverversion";

		/// <summary>
		///		Instanz der Cacheverwaltung
		/// </summary>
		private static CacheManager _instance;

		internal CacheManager()
		{
			_cache = new ConcurrentDictionary<object, object>();
		}

		public bool ContainsKey(object key)
		{
			return _cache.ContainsKey(key);
		}

		/// <summary>
		/// Returns false and keeps the old value when the key is already present. A null key or a
		/// null value throws.
		/// </summary>
		public bool Add(object key, object value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (value == null)
				throw new ArgumentNullException(nameof(value), $@"{nameof(value)} cannot be null.");

			return _cache.TryAdd(key, value);
		}

		public void CreateEnumerableGroup<T>(object key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			// An existing entry under the key is left as it is, whatever its type.
			_cache.TryAdd(key, new List<T>());
		}

		public void InsertToEnumerableGroup<T>(object key, T value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (_cache.ContainsKey(key))
			{
				// The entry must be a List of exactly T. For example, a group created as
				// List<string> is rejected by InsertToEnumerableGroup<object>.
				if (_cache[key] is List<T> l)
					l.Add(value);
				else
					throw new Exception(@"Der Cache-Eintrag ist kein Enumerable.");
			}
			else
			{
				// A missing group is created holding just this value, so calling
				// CreateEnumerableGroup first is optional.
				_cache.TryAdd(key, new List<T> { value });
			}
		}

		public void InsertRangeToEnumerableGroup<T>(object key, IEnumerable<T> values)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (_cache.ContainsKey(key))
			{
				if (_cache[key] is List<T> l)
					l.AddRange(values);
				else
					throw new Exception(@"Der Cache-Eintrag ist kein Enumerable.");
			}
			else
				_cache.TryAdd(key, new List<T>(values));
		}

		public List<T> GetEnumerableGroup<T>(object key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (_cache.ContainsKey(key) == false)
				throw new KeyNotFoundException(@"Der Cache-Eintrag wurde nicht gefunden.");

			// A group with another element type gives null here, not an exception.
			return _cache[key] as List<T>;
		}

		public void InsertOrUpdateToDictionaryGroup<K, T>(object key, K subKey, T value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (subKey == null)
				throw new ArgumentNullException(nameof(subKey), $@"{nameof(subKey)} cannot be null.");

			if (_cache.ContainsKey(key))
			{
				if (_cache[key] is ConcurrentDictionary<K, T> d)
				{
					if (d.ContainsKey(subKey) == false)
						d.TryAdd(subKey, value);
					else
						d[subKey] = value;
				}
				else
					throw new ArgumentException(@"Der Cache-Eintrag ist kein Enumerable.");
			}
			else
			{
				// The first insert builds the group with its one entry before publishing it in the
				// cache.
				var dict = new ConcurrentDictionary<K, T>();
				if (dict.TryAdd(subKey, value))
					_cache.TryAdd(key, dict);
			}
		}

		public void InsertOrUpdateToDictionaryGroup<K, SK, T>(object key, K subKey, SK subSubKey, T value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (subKey == null)
				throw new ArgumentNullException(nameof(subKey), $@"{nameof(subKey)} cannot be null.");

			if (subSubKey == null)
				throw new ArgumentNullException(nameof(subSubKey), $@"{nameof(subSubKey)} cannot be null.");

			lock (_lockObj)
			{
				if (_cache.ContainsKey(key))
				{
					// The outer entry must have exactly these three generic types. For example, a
					// group built with <string,int,object> is not matched by <string,int,string>,
					// and that call throws.
					if (_cache[key] is ConcurrentDictionary<K, ConcurrentDictionary<SK, T>> d)
					{
						if (d.ContainsKey(subKey) == false)
						{
							var dict = new ConcurrentDictionary<SK, T>();
							if (dict.TryAdd(subSubKey, value))
								d.TryAdd(subKey, dict);
						}
						else
						{
							var dict = d[subKey];

							if (dict.ContainsKey(subSubKey))
								dict[subSubKey] = value;
							else
								dict.TryAdd(subSubKey, value);
						}
					}
					else
						throw new ArgumentException(@"Der Cache-Eintrag ist kein Enumerable.");
				}
				else
				{
					// With no group yet, both levels are built first, key → subKey → {subSubKey:
					// value}, and only then added to the cache.
					var dict = new ConcurrentDictionary<SK, T>();
					if (dict.TryAdd(subSubKey, value) == false)
						return;

					var grpDict = new ConcurrentDictionary<K, ConcurrentDictionary<SK, T>>();
					if (grpDict.TryAdd(subKey, dict))
						_cache.TryAdd(key, grpDict);
				}
			}
		}

		public ConcurrentDictionary<K, T> GetDictionaryGroup<K, T>(object key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			// Returns null both when the key is missing and when the entry is not a
			// ConcurrentDictionary<K, T>.
			return _cache.ContainsKey(key) == false ? null : _cache[key] as ConcurrentDictionary<K, T>;
		}

		public ConcurrentDictionary<SK, T> GetDictionaryGroup<K, SK, T>(object key, K subKey)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (subKey == null)
				throw new ArgumentNullException(nameof(subKey), $@"{nameof(subKey)} cannot be null.");

			lock (_lockObj)
			{
				// Gives the inner dictionary for subKey, or null if the key, the sub key or the
				// expected nested type is missing.
				return _cache.ContainsKey(key) == false ? null :
					_cache[key] is ConcurrentDictionary<K, ConcurrentDictionary<SK, T>> d ? (d.ContainsKey(subKey) == false ? null : d[subKey]) : null;
			}
		}

		public object Remove(object key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			// Returns the boxed bool from TryRemove, which is true only when the key was present.
			// It does not return the removed value.
			return _cache.TryRemove(key, out var removed);
		}

		/// <summary>
		/// Removes one sub key from a single-level group built by
		/// InsertOrUpdateToDictionaryGroup&lt;K, T&gt; and returns its value. It returns default(T)
		/// when the key, the sub key or the group type does not match.
		/// </summary>
		public T Remove<K, T>(object key, K subKey)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (subKey == null)
				throw new ArgumentNullException(nameof(subKey), $@"{nameof(subKey)} cannot be null.");

			lock (_lockObj)
			{
				if (_cache.ContainsKey(key) && _cache[key] is ConcurrentDictionary<K, T> d && d.TryRemove(subKey, out var removed))
						return removed;

				return default(T);
            }
		}

		public T RemoveFromDictionaryGroup<K, SK, T>(object key, K subKey, SK subSubKey)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			if (subKey == null)
				throw new ArgumentNullException(nameof(subKey), $@"{nameof(subKey)} cannot be null.");

			if (subSubKey == null)
				throw new ArgumentNullException(nameof(subSubKey), $@"{nameof(subSubKey)} cannot be null.");

			lock (_lockObj)
			{
				if (_cache.ContainsKey(key))
				{
					if (_cache[key] is ConcurrentDictionary<K, ConcurrentDictionary<SK, T>> d)
					{
						// A missing sub key or sub-sub key falls through to default(T). Only a
						// wrong group type throws.
						if (d.TryGetValue(subKey, out var grpDict) && grpDict.ContainsKey(subSubKey))
						{
							var removed = default(T);
							if (grpDict.TryRemove(subSubKey, out removed))
								return removed;
						}
					}
					else
						throw new ArgumentException(@"Der Cache-Eintrag ist kein Enumerable.");
				}

				return default(T);
			}
		}

		public void Clear()
		{
			// Drops every key and group at once. Lists or dictionaries already handed out to
			// callers keep their contents.
			_cache.Clear();
		}

		public T Get<T>(object key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key), $@"{nameof(key)} cannot be null.");

			// Returns default(T) for a missing key. A stored value of another type makes the cast
			// throw InvalidCastException.
			return _cache.ContainsKey(key) == false ? default(T) : (T)_cache[key];
		}
	}
}
