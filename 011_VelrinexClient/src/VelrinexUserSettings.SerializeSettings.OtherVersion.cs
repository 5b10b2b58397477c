/*
 * Builds an indented JSON text from a settings element and an optional filter for the user
 * settings control. Five scalar entries of the element are copied as strings, then four list
 * entries are copied as arrays of their child values. A filter, when given, is added as one last
 * entry. Property order in the output follows the order of the writes below.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Newtonsoft.Json;

namespace Velrinex.Client
{
    public partial class VelrinexUserSettings : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControl
    {
        /// <summary>
        /// Returns the JSON object as a string; the same resource string serves as both the lookup
        /// key in element.Elements and the output property name, so input and output keys match.
        /// </summary>
        private string SerializeSettings(JsonElement element, cFilter filter)
        {
            string result;

            using (StringWriter sw = new StringWriter(new StringBuilder()))
            {
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    // Indented formatting puts each property and array item on its own line.
                    writer.Formatting = Formatting.Indented;
                    writer.WriteStartObject();

                    // Each scalar is written through ToString, so it becomes a JSON string
                    // whatever its type in the element.
                    writer.WritePropertyName(StringResources.Get(4572));
                    writer.WriteValue(element.Elements[StringResources.Get(4572)].ToString());
                    writer.WritePropertyName(StringResources.Get(4606));
                    writer.WriteValue(element.Elements[StringResources.Get(4606)].ToString());
                    writer.WritePropertyName(StringResources.Get(4636));
                    writer.WriteValue(element.Elements[StringResources.Get(4636)].ToString());
                    writer.WritePropertyName(StringResources.Get(4670));
                    writer.WriteValue(element.Elements[StringResources.Get(4670)].ToString());
                    writer.WritePropertyName(StringResources.Get(4702));
                    writer.WriteValue(element.Elements[StringResources.Get(4702)].ToString());

                    // Each array holds the Value of every child element in order; an element with
                    // no children yields an empty array.
                    writer.WritePropertyName(StringResources.Get(4736));
                    writer.WriteStartArray();
                    foreach (IJsonElement item in (IEnumerable<IJsonElement>)element.Elements[StringResources.Get(4736)].Elements)
                    {
                        writer.WriteValue(item.Value);
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName(StringResources.Get(4754));
                    writer.WriteStartArray();
                    foreach (IJsonElement item in (IEnumerable<IJsonElement>)element.Elements[StringResources.Get(4754)].Elements)
                    {
                        writer.WriteValue(item.Value);
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName(StringResources.Get(4780));
                    writer.WriteStartArray();
                    foreach (IJsonElement item in (IEnumerable<IJsonElement>)element.Elements[StringResources.Get(4780)].Elements)
                    {
                        writer.WriteValue(item.Value);
                    }
                    writer.WriteEndArray();

                    writer.WritePropertyName(StringResources.Get(4812));
                    writer.WriteStartArray();
                    foreach (IJsonElement item in (IEnumerable<IJsonElement>)element.Elements[StringResources.Get(4812)].Elements)
                    {
                        writer.WriteValue(item.Value);
                    }
                    writer.WriteEndArray();

                    // With a null filter the property is left out entirely rather than written as
                    // null.
                    if (filter != null)
                    {
                        writer.WritePropertyName(StringResources.Get(4840));
                        // The filter is serialized to text first and then written as a string
                        // value, so readers get escaped JSON inside a string and must parse it a
                        // second time.
                        writer.WriteValue(new Json().Serialize(Json.DefaultSettings, filter));
                    }

                    writer.WriteEndObject();
                    // The text is read once the outer object is closed, before the writers are
                    // disposed.
                    result = sw.ToString();
                }
            }

            return result;
        }
    }
}
