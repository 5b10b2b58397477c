/*
 * Json.NET converter that writes a cField as a flat object of eight named properties and builds a
 * cField from such an object. WriteJson emits the property names prefixed with m, and ReadJson
 * looks up those same names, so a key renamed on one side must be renamed on the other. Enum-typed
 * members are stored as their integer values and cast back when read.
 */
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class CFieldToJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            if (objectType == null)
            {
                return false;
            }

            return objectType == typeof(cField);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jobject = JToken.Load(reader);

            // A JSON null or an empty object has no child values, so it deserializes to null
            // instead of to a cField.
            if (!jobject.HasValues)
            {
                return null;
            }

            // Each value is fetched by name from the loaded token, so the order of the properties
            // in the JSON does not matter.
            cField result = new cField(jobject["mFieldName"].Value<string>(),
                (eFieldType)jobject["mFieldType"].Value<int>(),
                (eControlType)jobject["mControlType"].Value<int>(),
                jobject["mBrowseViewVisible"].Value<bool>(),
                jobject["mEditViewVisible"].Value<bool>(),
                jobject["mIsMaster"].Value<bool>());
            result.Caption = jobject["mLabel"].Value<string>();
            result.LinkDatabaseObject = jobject["mReferenceTableName"].Value<string>();

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            cField field = value as cField;
            // A value that is not a cField makes the method write nothing at all.
            if (field == null)
            {
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName("mFieldName");
            writer.WriteValue(field.Name);

            writer.WritePropertyName("mLabel");
            writer.WriteValue(field.Caption);

            writer.WritePropertyName("mReferenceTableName");
            writer.WriteValue(field.LinkDatabaseObject);

            writer.WritePropertyName("mControlType");
            writer.WriteValue((int)field.ControlType);

            writer.WritePropertyName("mIsMaster");
            writer.WriteValue(field.Events);

            writer.WritePropertyName("mBrowseViewVisible");
            writer.WriteValue(field.Required);

            writer.WritePropertyName("mFieldType");
            writer.WriteValue((int)field.Type);

            writer.WritePropertyName("mEditViewVisible");
            writer.WriteValue(field.Protected);

            writer.WriteEndObject();
        }
    }
}
