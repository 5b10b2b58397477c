/*
 * Serializes client-side items into standalone JSON object strings with Newtonsoft.Json: field
 * definitions, field values, aggregates, process parameters, dynamic query parameters, name/value
 * pairs and order-by entries. Each private writer builds a fresh StringWriter and JsonTextWriter
 * and applies SetJSONWriterSettings for the requested version before writing anything. It then
 * writes one object of named properties and returns the text. Calls share no state beyond that
 * settings method on this partial class. GetMethodGefFieldDefinitions differs: it builds a
 * JsonMethod descriptor rather than text.
 */
namespace Velrinex.Client.Common.Json
{
    using Newtonsoft.Json;
    using Velrinex.Types;
    using Velrinex.Database;
    using System.IO;
    using System.Text;
    using System;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Client.Common.DataLayer;
    using System.Text.RegularExpressions;

    public partial class Json
    {
        /// <summary>
        /// Returns a descriptor holding the field-definitions method name and an empty string; the
        /// writer is configured but never written to, so nothing from it reaches the returned
        /// JsonMethod.
        /// </summary>
        public JsonMethod GetMethodGefFieldDefinitions(int version)
        {
            JsonMethod methodRaw;
           using (JsonWriter writer = new JsonTextWriter(new StringWriter(new StringBuilder())))
           {
               // The version's writer settings are applied before anything is written.
               this.SetJSONWriterSettings(version, writer);
               methodRaw = new JsonMethod(cJSONMethodNames.GefFieldDefinitions, "");
           }

           return methodRaw;
        }


        /// <summary>
        /// Produces one object with name, type, length, required, indexed and exists-in-database
        /// properties in that fixed order, each taken directly from the JsonField without
        /// conversion.
        /// </summary>
        private string WriteJsonResultObjectField(int version,JsonField field)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                // Each snippet is exactly one JSON object, written with the version's writer
                // settings.
                this.SetJSONWriterSettings(version,writer);

                writer.WriteStartObject();

                writer.WritePropertyName(cJSONPropertyNames.Name);
                writer.WriteValue(field.Name);

                writer.WritePropertyName(cJSONPropertyNames.Type);
                writer.WriteValue(field.Type);

                writer.WritePropertyName(cJSONPropertyNames.Length);
                writer.WriteValue(field.Length);

                writer.WritePropertyName(cJSONPropertyNames.Required);
                writer.WriteValue(field.Required);

                writer.WritePropertyName(cJSONPropertyNames.IsIndexed);
                writer.WriteValue(field.IsIndexed);

                writer.WritePropertyName(cJSONPropertyNames.ExistsInDatabase);
                writer.WriteValue(field.ExistsInDatabase);

                writer.WriteEndObject();
            }

            // The text is read only after the using block has closed the writer, so all buffered
            // output has been flushed into sw.
            var methodText = sw.ToString();


            return methodText;
        }

        /// <summary>
        /// Writes a name/value object for a field value, choosing how the value is rendered from
        /// the field's declared type rather than from the value's runtime type.
        /// </summary>
        private string WriteJonResultObjectData(int version, cField data)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName(cJSONPropertyNames.Name);
                writer.WriteValue(data.Name);

                writer.WritePropertyName(cJSONPropertyNames.Value);

                // A null value goes straight to WriteValue, which emits JSON null.
                if (data.Value == null)
                {
                    writer.WriteValue(data.Value);
                }
                else
                {

                    switch (data.Type)
                    {
                        case eFieldType.Date:
                        case eFieldType.DateTime:
                        case eFieldType.Time:
                            {
                                // Date, DateTime and Time values are round-tripped through their
                                // string form with DateTime.TryParse under the current culture; a
                                // value that does not parse, such as "n/a", is written as an empty
                                // string, not null.
                                if (DateTime.TryParse(data.Value.ToString(), out DateTime parsed))
                                {
                                    writer.WriteValue(parsed);
                                }
                                else
                                {
                                    writer.WriteValue(string.Empty);
                                }
                                break;
                            }
                        default:
                            {
                                // For every other type, a value whose ToString is empty, for
                                // example "", is sent as JSON null instead of an empty string.
                                if (data.Value.ToString() == string.Empty)
                                {
                                    writer.WriteValue((string)null);
                                }
                                else
                                {
                                    // Non-empty values are passed as object, so Newtonsoft picks
                                    // the JSON token from the runtime type: an int becomes a
                                    // number, a bool becomes true or false.
                                    writer.WriteValue(data.Value);
                                }
                                break;
                            }
                    }
                }


                writer.WriteEndObject();
            }

            return sw.ToString();
        }

        /// <summary>
        /// Wraps a bare name in a single-property object.
        /// </summary>
        private string WriteJsonResultObjectMethod(int version, string data)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);
                writer.WriteStartObject();
                writer.WritePropertyName(cJSONPropertyNames.Name);
                writer.WriteValue(data);
                writer.WriteEndObject();
            }

            return sw.ToString();
        }
        /// <summary>
        /// Writes the field name and the aggregate kind as a digit in string form rather than as a
        /// JSON number: COUNT "0", First "1", Last "2", MAX "3", MIN "4".
        /// </summary>
        private string WriteJsonResultObjectAggregatefield(int version, cAggregateField aggregate)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);
                writer.WriteStartObject();
                writer.WritePropertyName(cJSONPropertyNames.FieldName);
                writer.WriteValue(aggregate.FieldName);

                writer.WritePropertyName(cJSONPropertyNames.Aggregate);
                switch (aggregate.Aggregate)
                {
                    case eFieldAggregate.COUNT:
                        {
                            writer.WriteValue("0");
                            break;
                        }
                    case eFieldAggregate.First:
                        {
                            writer.WriteValue("1");
                            break;
                        }
                    case eFieldAggregate.Last:
                        {
                            writer.WriteValue("2");
                            break;
                        }
                    case eFieldAggregate.MAX:
                        {
                            writer.WriteValue("3");
                            break;
                        }
                    case eFieldAggregate.MIN:
                        {
                            writer.WriteValue("4");
                            break;
                        }
                }


                writer.WriteEndObject();
            }

            return sw.ToString();
        }

        /// <summary>
        /// Writes a process parameter as name, value and its In and Out flags, passing each
        /// property to WriteValue unchanged.
        /// </summary>
        private string WriteJonResultObjectParameter(int version, cProcessParameter parameter)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName(cJSONPropertyNames.Name);
                writer.WriteValue(parameter.Name);

                writer.WritePropertyName(cJSONPropertyNames.Value);
                writer.WriteValue(parameter.Value);

                writer.WritePropertyName(cJSONPropertyNames.In);
                writer.WriteValue(parameter.In);

                writer.WritePropertyName(cJSONPropertyNames.Out);
                writer.WriteValue(parameter.Out);


                writer.WriteEndObject();
            }

            return sw.ToString();
        }

        /// <summary>
        /// Writes a dynamic where parameter; string values have each CRLF pair replaced with the
        /// literal text chr(10) before writing, while null and non-string values pass through
        /// untouched.
        /// </summary>
        private string WriteDynamicWhereParameter(int version, DynamicQueryParameter parameter)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName(cJSONPropertyNames.Name);
                writer.WriteValue(parameter.Name);

                object value = parameter.Value;
                if (value != null)
                {
                    if (value is string)
                    {
                        string newValue = (string)value;
                        string newline = "\r\n";
                        // The pattern holds real carriage-return and line-feed characters, which
                        // the regex matches literally, so "a\r\nb" becomes "achr(10)b"; a lone
                        // "\n" or "\r" is not matched and stays as it is.
                        value = Regex.Replace(newValue, newline, a => a.Value == newline ? $"chr(10)" : a.Value);
                    }
                }

                writer.WritePropertyName(cJSONPropertyNames.Value);
                writer.WriteValue(value);
                writer.WriteEndObject();
            }

            var methodText = sw.ToString();
            
            return methodText;
        }

        /// <summary>
        /// Writes a generic name/value pair where any value type is accepted and passed to
        /// WriteValue as object.
        /// </summary>
        private string WriteNameValueParameter(int version, string name, object value)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName(cJSONPropertyNames.Name);
                writer.WriteValue(name);

                writer.WritePropertyName(cJSONPropertyNames.Value);
                // Null, values implementing IDBNull, and values whose runtime type name is empty
                // are all written as JSON null, so database nulls do not reach WriteValue.
                if (value == null || value is IDBNull || value.GetType().Name == "")
                {
                    writer.WriteNull();
                }
                else
                {
                    writer.WriteValue(value);
                }

                writer.WriteEndObject();
            }

            return sw.ToString();
        }

        /// <summary>
        /// Writes one order-by entry as the field name and its ascending flag; the flag is written
        /// as given, so true means ascending.
        /// </summary>
        private string WriteOrderByParameter(int version, JsonOrderByField parameter)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                this.SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName(cJSONPropertyNames.Field);
                writer.WriteValue(parameter.Field);

                writer.WritePropertyName(cJSONPropertyNames.Ascending);
                writer.WriteValue(parameter.Ascending);


                writer.WriteEndObject();
            }

            return sw.ToString();
        }
    }
}
