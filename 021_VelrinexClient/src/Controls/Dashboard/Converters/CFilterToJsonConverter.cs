/*
 * Converts a filter to and from a JSON array holding one object per comparison, for use as a
 * Newtonsoft.Json converter. ReadJson loads the array, and CreateFilterObject picks a comparison
 * kind for each item from the properties it finds: a nested "Container" array, a "Value" object, a
 * "KeyLeft" object, or plain key and value fields. WriteFilter writes the same property names in
 * the other direction and calls itself for nested filters. A variable reference on either side is
 * stored as an object holding only "VariableName" and is read back as a model carrying just that
 * name.
 */
using System;
using Velrinex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Types;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class CFilterToJsonConverter : JsonConverter
    {
        /// <summary>
        /// Returns true when the type is cField or is assignable to it, and false for a null type.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            if (objectType is not null)
            {
                return objectType.IsAssignableTo(typeof(cField));
            }

            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The reader must be at the start of an array. existingValue is not used, so a new
            // filter is built on every read.
            return this.CreateFilterObject(JArray.Load(reader));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The value is cast to cFilter, so it must be a filter or derive from one.
            this.WriteFilter(writer, (cFilter)value);
        }

        /// <summary>
        /// Builds the filter by walking the items in order, and calls itself for each nested
        /// "Container" array.
        /// </summary>
        private cFilter CreateFilterObject(IEnumerable<JToken> jArray)
        {
            cFilter filter = new cFilter();

            foreach (var filterItem in jArray)
            {
                var conjunction = filterItem.Value<int>("ControlConjunction");
                var containerSubfilter = filterItem.Value<object>("Container");
                // A present "Container" makes the item a group. Its array is parsed recursively
                // and paired with this item's conjunction, and the item's other properties are
                // ignored.
                if (containerSubfilter is not null)
                {
                    var subfilter = this.CreateFilterObject(containerSubfilter as JArray);
                    filter.Comparisons.Add(new cFilterComparison((Velrinex.Types.eFieldConjunction)conjunction, subfilter));
                    continue;
                }

                var key = filterItem.Value<string>("Key");
                var comparisonType = filterItem.Value<int>("ComparisonType");
                var value = filterItem.Value<object>("Value");

                // A "Value" object marks a subfilter comparison. Only its VariableName and the
                // item's "ValueSubfilter" string are kept, and the conjunction, key and comparison
                // type are not passed on.
                if (value is JObject jobject)
                {
                    var valueSubfilter = filterItem.Value<string>("ValueSubfilter");
                    value = new DashboardVariableViewModel() { VariableModel = new DashboardVariableModel() { Name = jobject.Value<string>("VariableName") } };
                    filter.Comparisons.Add(new CSubfilterComparison(value, valueSubfilter));
                    continue;
                }

                var valueLeft = filterItem.Value<object>("ValueLeft");
                // A left value given as an object becomes a variable model that has only its name
                // set.
                if (valueLeft is JObject valueLeftSubfilter)
                {
                    valueLeft = new DashboardVariableModel() { Name = valueLeftSubfilter.Value<string>("VariableName") };
                }
                else
                {
                    // Any other left value is kept as its text, so a stored number 5 comes back as
                    // the string "5". A missing value stays null.
                    valueLeft = valueLeft != null ? valueLeft.ToString() : null;
                }

                // Unlike the left value, a scalar right value is not turned into a string.
                var valueRight = filterItem.Value<object>("ValueRight");
                if (valueRight is JObject valueRightSubfilter)
                {
                    valueRight = new DashboardVariableModel() { Name = valueRightSubfilter.Value<string>("VariableName") };
                }

                var comparisonFieldLeft = filterItem.Value<JObject>("KeyLeft");
                // A "KeyLeft" object adds a display field built from strName, DataType and
                // ControlType, and strLabel supplies the label.
                if (comparisonFieldLeft is not null)
                {
                    var strName = comparisonFieldLeft.Value<string>("strName");
                    var eType = (eFieldType)comparisonFieldLeft.Value<int>("DataType");
                    var controlType = (eControlType)comparisonFieldLeft.Value<int>("ControlType");
                    // A missing right value selects the single-value constructor, which takes the
                    // conjunction. The two-value form takes no conjunction and gets null as its
                    // last argument.
                    if (valueRight is null)
                    {
                        filter.Comparisons.Add(new CFilterComparisonWithDisplayField((Velrinex.Types.eFieldConjunction)conjunction, key, (Velrinex.Types.eFieldComparison)comparisonType, valueLeft, new cField(strName, eType, controlType, false, false, false), comparisonFieldLeft.Value<string>("strLabel")));
                    }
                    else
                    {
                        filter.Comparisons.Add(new CFilterComparisonWithDisplayField(key, (Velrinex.Types.eFieldComparison)comparisonType, valueLeft, new cField(strName, eType, controlType, false, false, false), comparisonFieldLeft.Value<string>("strLabel"), null));
                    }
                }
                else
                {
                    // Without a display field, the presence of a right value makes the same choice
                    // between the conjunction form and the two-value form.
                    filter.Comparisons.Add(valueRight is null ?
                        new cFilterComparison((Velrinex.Types.eFieldConjunction)conjunction, key, (Velrinex.Types.eFieldComparison)comparisonType, valueLeft) :
                        new cFilterComparison(key, (Velrinex.Types.eFieldComparison)comparisonType, valueLeft, valueRight));
                }
            }

            return filter;
        }

        /// <summary>
        /// Properties are written in a fixed order, but the reader looks each one up by name, so
        /// the order can change without breaking reads.
        /// </summary>
        private void WriteFilter(JsonWriter writer, cFilter filterObject)
        {
            writer.WriteStartArray();

            foreach (var filter in filterObject.Comparisons)
            {
                writer.WriteStartObject();

                writer.WritePropertyName("ComparisonType");
                writer.WriteValue(filter.Comparison);

                // Null values are left out entirely. On a later read, a missing "ValueRight" is
                // what selects the single-value constructor.
                if (filter.ComparisonValue is not null)
                {
                    writer.WritePropertyName("ValueLeft");
                    // A variable model is written as a small object rather than a scalar, which
                    // the reader recognises as a JObject.
                    if (filter.ComparisonValue is DashboardVariableModel dashboardVariableModel)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName("VariableName");
                        writer.WriteValue(dashboardVariableModel.Name);
                        writer.WriteEndObject();
                    }
                    else
                    {
                        writer.WriteValue(filter.ComparisonValue);
                    }
                }

                if (filter.ComparisonValue2 is not null)
                {
                    writer.WritePropertyName("ValueRight");
                    if (filter.ComparisonValue2 is DashboardVariableModel dashboardVariableModelRight)
                    {
                        writer.WriteStartObject();
                        writer.WritePropertyName("VariableName");
                        writer.WriteValue(dashboardVariableModelRight.Name);
                        writer.WriteEndObject();
                    }
                    else
                    {
                        writer.WriteValue(filter.ComparisonValue2);
                    }
                }

                writer.WritePropertyName("ControlConjunction");
                // The conjunction is written as an int to match the reader, which reads it back
                // with Value<int>.
                writer.WriteValue((int)filter.Conjunction);

                writer.WritePropertyName("Key");
                writer.WriteValue(filter.FieldName);

                // A nested filter is written as an array under "Container". When this is read, the
                // item's other properties are ignored.
                if (filter.Filter is not null)
                {
                    writer.WritePropertyName("Container");
                    this.WriteFilter(writer, filter.Filter);
                }

                // "strLabel" is always written for a display-field comparison. The field's name,
                // type and control type are written only when DisplayField is set.
                if (filter is CFilterComparisonWithDisplayField cFilterComparisonWithDisplayFieldItem)
                {
                    writer.WritePropertyName("KeyLeft");
                    writer.WriteStartObject();

                    writer.WritePropertyName("strLabel");
                    writer.WriteValue(cFilterComparisonWithDisplayFieldItem.SelectedObject);

                    if (cFilterComparisonWithDisplayFieldItem.DisplayField is not null)
                    {
                        writer.WritePropertyName("strName");
                        writer.WriteValue(cFilterComparisonWithDisplayFieldItem.DisplayField.Name);

                        writer.WritePropertyName("DataType");
                        writer.WriteValue(cFilterComparisonWithDisplayFieldItem.DisplayField.Type);

                        writer.WritePropertyName("ControlType");
                        writer.WriteValue(cFilterComparisonWithDisplayFieldItem.DisplayField.ControlType);
                    }

                    writer.WriteEndObject();
                }

                // Subfilter comparisons write the "Value" object that the reader checks for before
                // it looks at "ValueLeft".
                var subfilterComparison = filter as CSubfilterComparison;
                if (subfilterComparison?.Subfilter is not null)
                {
                    writer.WritePropertyName("Value");
                    writer.WriteStartObject();
                    writer.WritePropertyName("VariableName");
                    writer.WriteValue(subfilterComparison.Subfilter.Name);
                    writer.WriteEndObject();

                    writer.WritePropertyName("ValueSubfilter");
                    writer.WriteValue(subfilterComparison.ObjectName);
                }

                writer.WriteEndObject();
            }

            writer.WriteEndArray();
        }
    }
}
