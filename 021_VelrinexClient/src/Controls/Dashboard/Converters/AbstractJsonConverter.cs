using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    /// <summary>
    /// Reads a JSON object as one of several classes derived from <typeparamref name="T"/>: the
    /// object is loaded as a <see cref="JObject"/> and the derived converter's
    /// <see cref="Create"/> picks and builds the concrete instance. Writing is left to the
    /// serializer's default.
    /// </summary>
    public abstract class AbstractJsonConverter<T> : JsonConverter
    {
        /// <summary>
        /// Builds the instance for the loaded JSON object.
        /// </summary>
        protected abstract T Create(Type objectType, JObject jObject);

        public override bool CanConvert(Type objectType)
        {
            return typeof(T).IsAssignableFrom(objectType);
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jObject = JObject.Load(reader);
            return Create(objectType, jObject);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
