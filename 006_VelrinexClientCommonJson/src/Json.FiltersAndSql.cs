/*
 * Serializes filter trees and SQL requests into JSON text with Newtonsoft's JsonTextWriter, and
 * parses a filter definition back into a cFilter. Each writer method writes into a StringWriter
 * and calls SetJSONWriterSettings for the given version before the root object. It then returns
 * either the raw text or a JsonMethod that pairs the text with a method name. Nested filters are
 * not written as nested objects: each child is serialized to its own JSON string and stored as a
 * string element of an array. The reader undoes this by calling ReadToken on each child's string
 * before recursing.
 */
namespace Velrinex.Client.Common.Json
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Newtonsoft.Json;
	using System.IO;
	using Newtonsoft.Json.Linq;
	using System.Collections.Concurrent;
	using System.Collections;

	using Velrinex.Types;
	using Velrinex.Database;
	using Velrinex.Client.Common.DataLayer;
	using Velrinex.Client.Common.DataLayer.Json;

	public partial class Json
	{
		/// <summary>
		/// Every filter object gets the conjunction. It then gets either the child array, when
		/// Filters is non-null, or the field, comparison and value properties. A non-null but empty
		/// Filters list still produces an empty array and no field.
		/// </summary>
		public string GetJSONFilterDefinition(int version, JsonFilter filter)
		{
			StringWriter sw = new StringWriter(new StringBuilder());
			using (JsonWriter writer = new JsonTextWriter(sw))
			{
				// The version's writer settings are applied before the root object is written.
				SetJSONWriterSettings(version, writer);
				writer.WriteStartObject();
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(734));
				writer.WriteValue(filter.Conjunction);
				if (filter.Filters != null)
				{
					writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(742));
					writer.WriteStartArray();
					foreach (JsonFilter childFilter in filter.Filters)
					{
						// The recursive call returns finished JSON text, so each child lands in
						// the array as an escaped string rather than an object, and deeper levels
						// nest that escaping further.
						writer.WriteValue(this.GetJSONFilterDefinition(version, childFilter));
					}
					writer.WriteEnd();
				}
				else
				{
					writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(718));
					writer.WriteValue(filter.Field);
					writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(752));
					writer.WriteValue(filter.Comparison);
					writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(762));
					// Null, IDBNull, and a value whose runtime type name equals the
					// CPUjQTU8f1(702) string are all written as JSON null.
					if (filter.ComparisonValue == null || filter.ComparisonValue is Velrinex.Client.Common.DataLayer.IDBNull)
					{
						writer.WriteNull();
					}
					else if (filter.ComparisonValue.GetType().Name == Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(702))
					{
						writer.WriteNull();
					}
					else
					{
						// A List<string> becomes a JSON array of its strings; any other value is
						// passed to WriteValue as a single value.
						List<string> list = filter.ComparisonValue as List<string>;
						if (list == null)
						{
							writer.WriteValue(filter.ComparisonValue);
						}
						else
						{
							writer.WriteStartArray();
							foreach (string v in list)
							{
								writer.WriteValue(v);
							}
							writer.WriteEnd();
						}
					}
				}
				writer.WriteEndObject();
			}
			// The text is read after the using block has disposed the writer, so everything
			// written has reached the StringWriter, which still returns its content after being
			// closed.
			return sw.ToString();
		}

		/// <summary>
		/// The result is a single-property object holding the SQL text, paired with the method name
		/// from CPUjQTU8f1(784).
		/// </summary>
		public JsonMethod GetMethodExecuteSQL(int version, string sQLText)
		{
			StringWriter sw = new StringWriter(new StringBuilder());
			using (JsonWriter writer = new JsonTextWriter(sw))
			{
				SetJSONWriterSettings(version, writer);
				writer.WriteStartObject();
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(774));
				writer.WriteValue(sQLText);
				writer.WriteEndObject();
				return new JsonMethod(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(784), sw.ToString());
			}
		}

		/// <summary>
		/// This overload writes the same SQL key plus maxRecords and fetchBlockSize, and shares the
		/// CPUjQTU8f1(810) method name with the overload below.
		/// </summary>
		public JsonMethod GetMethodOpenDataSetSQL(int version, string sQLText, int maxRecords, int fetchBlockSize)
		{
			StringWriter sw = new StringWriter(new StringBuilder());
			using (JsonWriter writer = new JsonTextWriter(sw))
			{
				SetJSONWriterSettings(version, writer);
				writer.WriteStartObject();
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(774));
				writer.WriteValue(sQLText);
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(792));
				writer.WriteValue(maxRecords);
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(800));
				writer.WriteValue(fetchBlockSize);
				writer.WriteEndObject();
				return new JsonMethod(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(810), sw.ToString());
			}
		}

		/// <summary>
		/// The parameter array is always present and is empty when dynamicQueryParameters is null.
		/// Each parameter is turned into text by WriteDynamicWhereParameter and stored as a string
		/// element.
		/// </summary>
		public JsonMethod GetMethodOpenDataSetSQL(int version, string sQLText, DynamicQueryParameters dynamicQueryParameters, int maxRecords, int fetchBlockSize)
		{
			StringWriter sw = new StringWriter(new StringBuilder());
			using (JsonWriter writer = new JsonTextWriter(sw))
			{
				SetJSONWriterSettings(version, writer);
				writer.WriteStartObject();
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(774));
				writer.WriteValue(sQLText);
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(820));
				writer.WriteStartArray();
				if (dynamicQueryParameters != null)
				{
					foreach (DynamicQueryParameter p in dynamicQueryParameters)
					{
						writer.WriteValue(this.WriteDynamicWhereParameter(version, p));
					}
				}
				writer.WriteEnd();
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(792));
				writer.WriteValue(maxRecords);
				writer.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(800));
				writer.WriteValue(fetchBlockSize);
				writer.WriteEndObject();
				return new JsonMethod(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(810), sw.ToString());
			}
		}

		/// <summary>
		/// Filters
		/// </summary>
		public cFilter GetFilterFromJSonDefinition(object data)
		{
			// This stays null unless the input has the child-array key with at least one element,
			// so a leaf definition or an empty array returns null.
			cFilter cFilter = null;
			JsonElement jsonElement;
			if (data is JsonElement)
			{
				jsonElement = (data as JsonElement);
			}
			else
			{
				// Any input that is not a JsonElement is cast to string and parsed, so a different
				// type fails that cast.
				jsonElement = new JsonElement((string)data);
			}
			if (jsonElement.Elements != null && jsonElement.Elements.Exists(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(742)))
			{
				using (IEnumerator<IJsonElement> enumerator = ((IEnumerable<IJsonElement>)jsonElement.Elements.Item(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(742)).Elements).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						JsonElement childElement = (JsonElement)enumerator.Current;
						if (cFilter == null)
						{
							cFilter = new cFilter();
						}
						// Each child's value is the JSON string written by
						// GetJSONFilterDefinition, so it must be parsed into the element before
						// its properties can be read.
						childElement.ReadToken((string)childElement.Value);
						eFieldConjunction comparison;
						// Only an exact match with the CPUjQTU8f1(830) string gives AND; every
						// other conjunction value becomes OR.
						if (childElement.Elements.Item(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(734)).Value.ToString() == Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(830))
						{
							comparison = eFieldConjunction.AND;
						}
						else
						{
							comparison = eFieldConjunction.OR;
						}
						// The recursion separates groups from leaves. A non-null result means the
						// child had its own non-empty array. Otherwise the field, the comparison
						// converted by TypeConverter.GetFieldComparison, and the raw value are
						// read from the child.
						cFilter childFilter = this.GetFilterFromJSonDefinition(childElement);
						if (childFilter != null)
						{
							cFilter.Comparisons.Add(new cFilterComparison(comparison, childFilter));
						}
						else
						{
							cFilter.Comparisons.Add(new cFilterComparison(comparison, childElement.Elements.Item(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(718)).Value.ToString(), new TypeConverter().GetFieldComparison(childElement.Elements.Item(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(752)).Value.ToString()), childElement.Elements.Item(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(762)).Value));
						}
					}
				}
			}
			return cFilter;
		}

		public string GetFilterJSONDefinition(int version, cFilter filter)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			JsonFilters value = new JsonFilters();
			// The cFilter is converted into JsonFilter entries, which are written under the same
			// array key that GetFilterFromJSonDefinition reads.
			value.CreateFilters(filter);
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(742));
				jsonWriter.WriteStartArray();
				if (value != null)
				{
					foreach (JsonFilter jsonFilter in value)
					{
						jsonWriter.WriteValue(this.GetJSONFilterDefinition(version, jsonFilter));
					}
				}
				jsonWriter.WriteEnd();
				jsonWriter.WriteEndObject();
			}
			return stringWriter.ToString();
		}

		public JsonMethod GetMethodOpenDataSet(int version, string name, cFieldNames fieldNames, cAggregateFields aggregateFields, DynamicQueryParameters dynamicQueryParameters, Dictionary<string, object> attributes, cFilter filter, cOrderBy orderBy, int maxRecords, int fetchBlockSize, bool setControlState, string fromObjectName, string fromFieldName, cFields fromRecordFields, bool checkAttachments, bool checkComments, bool checkLikes, bool withoutAdditonalFilters)
		{
			// Every argument is forwarded unchanged to the longer overload, with a literal false
			// inserted just before setControlState.
			return GetMethodOpenDataSet(version, name, fieldNames, aggregateFields, dynamicQueryParameters, attributes, filter, orderBy, maxRecords, fetchBlockSize, false, setControlState, fromObjectName, fromFieldName, fromRecordFields, checkAttachments, checkComments, checkLikes, withoutAdditonalFilters);
		}
	}
}
