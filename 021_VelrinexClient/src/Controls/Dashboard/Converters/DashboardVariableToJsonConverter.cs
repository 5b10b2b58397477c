/*
 * Lets Json.NET read and write dashboard variable defaults, which arrive either as an integer code
 * for a DefaultVariableValue or as a date. ReadJson maps integer tokens to a
 * DefaultVariableValueWrapper and date text to a DateTime. WriteJson writes a date back as a date
 * and a wrapper as its Type.
 */
using System;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DashboardVariableToJsonConverter: JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(DefaultVariableValueWrapper)) return true;
            if (objectType == typeof(DateTime)) return true;
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null) return null;
            // Json.NET reports integer tokens as long, so a token such as 2 becomes a wrapper
            // whose Type is (DefaultVariableValue)2.
            if (reader.Value is long) return new DefaultVariableValueWrapper() { Type = (DefaultVariableValue)(long)reader.Value };
            if (DateTime.TryParse(reader.Value.ToString(), out DateTime dateTime)) return dateTime;
            return null;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                return;

            if (DateTime.TryParse(value.ToString(), out DateTime dateTime))
            {
                writer.WriteValue(dateTime);
                return;
            }

            var wrapper = value as DefaultVariableValueWrapper;
            if (wrapper != null)
                writer.WriteValue(wrapper.Type);
        }
    }
}
