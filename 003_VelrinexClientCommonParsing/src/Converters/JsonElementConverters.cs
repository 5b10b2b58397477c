/*
 * Builds converter functions that turn Json.NET containers into typed wrapper objects: either one
 * wrapper per container, or a list of wrappers over the items of a property's array value.
 */
using System;
using Velrinex.Client.Common.Parsing.Converters;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.Parsing.Collections;
using System.Linq;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Base;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.Parsing.Converters
{
    public abstract class JsonElementConverters
    {
        private static readonly Type ThisType = typeof(JsonElementConverters);

        public static Func<JContainer, JsonElementList<T>> GetListOfChildren<T>() where T : JsonElementContainerBase
        {
            return GetListOfChildren<T>;
        }

        private static JsonElementList<T> GetListOfChildren<T>(JContainer jsonContainer) where T : JsonElementContainerBase
        {
            // The container must be a JProperty or null, since any other container makes the
            // explicit cast throw. A null container or a non-array value gives an empty list
            // paired with a null array.
            var json = ((JProperty)jsonContainer)?.Value as JArray;

            var childList =
                (from child in json ?? Enumerable.Empty<JToken>()
                    where IsContainerOrValue(child)
                    let childContainer = child is JValue
                        ? (JContainer)JToken.Parse(child.ToString())
                        : child as JContainer
                    select GetInstanceOf<T>(childContainer)).ToList();

            return new JsonElementList<T>(json, childList);
        }

        private static bool IsContainerOrValue(JToken child)
        {
            var isKnown = child is JContainer || child is JValue;
            // Tokens of other types are logged and dropped instead of failing the whole list.
            if (!isKnown)
            {
                Log.Warn(ThisType, "Unknown type " + child.GetType().Name);
            }
            return isKnown;
        }

        public static Func<JContainer, JContainer> GetJsonElement()
        {
            return s => s;
        }

        public static Func<JContainer, T> GetInstanceOf<T>()
        {
            return GetInstanceOf<T>;
        }

        public static T GetInstanceOf<T>(JContainer jsonElement)
        {
            // T needs a public constructor that takes the container; otherwise Activator throws
            // MissingMethodException.
            return (T) Activator.CreateInstance(typeof(T), jsonElement);
        }
    }
}
