/*
 * Reads a JSON token holding an integer into a new wrapper whose Type is the matching enum value,
 * and writes a wrapper back as its Type value.
 */
using Velrinex.Client.Common.Wrappers;
using Newtonsoft.Json;
using System;

namespace Velrinex.Client.Common.Converters
{
    /// <summary>
    /// Converter für das Einlesen von EnumerableWrappern, wie z. Bsp. <see cref="EngineExecutionStateWrapper"/>
    /// </summary>
    public class EnumWrapperToJsonConverter<TWrapper, TEnumerable> : Newtonsoft.Json.JsonConverter
        where TWrapper : EnumerableWrapper<TEnumerable>, new()
    {
        /// <summary>
        /// Only the exact wrapper type matches, and its direct base type's first generic argument
        /// must be the enum type.
        /// </summary>
        public override bool CanConvert(Type objectType)
            => objectType == typeof(TWrapper) && objectType.BaseType.GenericTypeArguments[0] == typeof(TEnumerable);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
                return null;

            // Both the number 3 and the string "3" parse to 3; a name such as "Running" fails and
            // yields null.
            if (int.TryParse(reader.Value.ToString(), out int value))
            {
                // Enum.ToObject accepts integers with no named member, so 99 still becomes an enum
                // value.
                TEnumerable result = (TEnumerable)Enum.ToObject(typeof(TEnumerable), value);

                TWrapper wrapper = new TWrapper();
                wrapper.Type = result;

                return wrapper;
            }

            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((TWrapper)value).Type);
    }
}
