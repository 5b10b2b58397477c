using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
namespace ExceptionData
{
	internal static class ExceptionExtensions
	{
		public static ExceptionWithData AddDictionaryData<ExceptionWithData>(this ExceptionWithData e, IDictionary properties) where ExceptionWithData : Exception {
			foreach (object obj in properties.Keys) {
				e.AddUniqueData(obj, properties[obj]);
			}
			return e;
		}

		public static ExceptionWithData AddObjectProperties<ExceptionWithData>(this ExceptionWithData e, object properties) where ExceptionWithData : Exception {
			// Reads every public instance property, including indexers.
			foreach (var propertyInfo in properties.GetType().GetProperties()) {
				e.AddUniqueData(propertyInfo.Name, propertyInfo.GetValue(properties, null));
			}
			return e;
		}

		public static void AddTypedData(this Exception e, object properties) {
			if (properties == null) {
				return;
			}
			e.AddUniqueData(properties.GetType().Name, properties);
		}

		public static void AddUniqueData(this Exception e, object key, object Value) {
			if (key == null) {
				return;
			}
			DateTime now = DateTime.Now;
			// The seed is the current millisecond (0–999), so keys added within the same
			// millisecond get the same suffix; the recursive call then retries only if that
			// suffixed key already holds a different value.
			int num = new Random(now.Millisecond).Next(99999);
			if (e.Data.Keys.ContainsKey(key)) {
				// An equal value already stored under the key is skipped, so repeated details are
				// not duplicated.
				if (object.Equals(e.Data[key], Value)) {
					return;
				}
				e.AddUniqueData(key.ToString() + "@" + num.ToString(), Value);
				return;
			} else {
				e.Data.Add(key, Value);
			}
		}

		public static bool ContainsKey(this ICollection collection, object sKey) {
			// Linear scan using Equals on each key.
			return collection.Cast<object>().Contains(sKey);
		}
	}
}
