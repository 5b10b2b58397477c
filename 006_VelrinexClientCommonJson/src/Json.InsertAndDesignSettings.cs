/*
 * Builds request payloads for remote calls. Each method writes its arguments as one JSON object
 * with a Newtonsoft JsonTextWriter over a StringWriter, then pairs that text with a method
 * identifier from StringResources.Table in a JsonMethod. Property names also come from that table
 * by index, and several indices are shared across methods. SetJSONWriterSettings always receives
 * the caller's version before the first token, so output format can vary by version. Dataset
 * methods hand each field to WriteJonResultObjectData and each attribute to
 * WriteNameValueParameter, while the three parameterless getters skip the writer entirely.
 */
using Velrinex.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Velrinex.Client.Common.Json
{
	public partial class Json
	{
		public JsonMethod GetMethodDataSetAddNew(int version, string name, cFields fields, bool setControlState)
		{
			// The StringWriter is read only after the using block, once disposing the
			// JsonTextWriter has flushed it; StringWriter.ToString still returns the text after
			// the writer is closed.
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				// Settings must be applied before WriteStartObject, because tokens already written
				// are not reformatted later.
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(22));
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName(StringResources.Table.Get(886));
				jsonWriter.WriteValue(setControlState);
				// A null fields argument omits the property entirely, while an empty collection
				// produces an empty array; receivers can tell these two cases apart.
				if (fields != null)
				{
					jsonWriter.WritePropertyName(StringResources.Table.Get(422));
					jsonWriter.WriteStartArray();
					// The cast throws InvalidCastException at run time unless fields is a
					// Dictionary<string, cField>. Keys are dropped and only values are serialized,
					// in dictionary enumeration order.
					foreach (KeyValuePair<string, cField> keyValuePair in (Dictionary<string, cField>)fields)
					{
						// Each field becomes one array element, holding whatever
						// WriteJonResultObjectData returns for that field under the same version.
						jsonWriter.WriteValue(this.WriteJonResultObjectData(version, keyValuePair.Value));
					}
					// WriteEnd closes the innermost open container, which here is the array.
					// Without it, WriteEndObject would be written while the array is still open.
					jsonWriter.WriteEnd();
				}
				jsonWriter.WriteEndObject();
			}
			// Only this method-identifier index separates this request from others with a similar
			// payload shape.
			return new JsonMethod(StringResources.Table.Get(1126), stringWriter.ToString());
		}

		/// <summary>
		/// Has the same shape as GetMethodDataSetAddNew, but sends a synchronization flag in place
		/// of the control-state flag, plus an optional attributes array.
		/// </summary>
		public JsonMethod GetMethodDataSetInsert(int version, string name, cFields fields, bool fromSynchronization, Dictionary<string, object> attributes)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(22));
				jsonWriter.WriteValue(name);
				// Index 1136 is also used by GetMethodDataSetEditUpdate, so both requests carry
				// the synchronization flag under the same property name.
				jsonWriter.WritePropertyName(StringResources.Table.Get(1136));
				jsonWriter.WriteValue(fromSynchronization);
				if (fields != null)
				{
					jsonWriter.WritePropertyName(StringResources.Table.Get(422));
					jsonWriter.WriteStartArray();
					foreach (KeyValuePair<string, cField> keyValuePair in (Dictionary<string, cField>)fields)
					{
						jsonWriter.WriteValue(this.WriteJonResultObjectData(version, keyValuePair.Value));
					}
					jsonWriter.WriteEnd();
				}
				// As with fields, a null dictionary leaves the attributes property out, while an
				// empty one writes an empty array.
				if (attributes != null)
				{
					jsonWriter.WritePropertyName(StringResources.Table.Get(914));
					jsonWriter.WriteStartArray();
					if (attributes != null)
					{
						// Each key/value pair becomes one array element built by
						// WriteNameValueParameter, in the dictionary's enumeration order.
						foreach (KeyValuePair<string, object> attribute in attributes)
						{
							jsonWriter.WriteValue(this.WriteNameValueParameter(version, attribute.Key, attribute.Value));
						}
					}
					jsonWriter.WriteEnd();
				}
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1146), stringWriter.ToString());
		}

		/// <summary>
		/// Builds the insert payload plus a row identifier, written between the name and the
		/// synchronization flag.
		/// </summary>
		public JsonMethod GetMethodDataSetEditUpdate(int version, string name, string rowGUID, cFields fields, bool fromSynchronization, Dictionary<string, object> attributes)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(22));
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1104));
				// Newtonsoft writes a null string as JSON null, so a missing row identifier still
				// produces the property.
				jsonWriter.WriteValue(rowGUID);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1136));
				jsonWriter.WriteValue(fromSynchronization);
				if (fields != null)
				{
					jsonWriter.WritePropertyName(StringResources.Table.Get(422));
					jsonWriter.WriteStartArray();
					foreach (KeyValuePair<string, cField> keyValuePair in (Dictionary<string, cField>)fields)
					{
						jsonWriter.WriteValue(this.WriteJonResultObjectData(version, keyValuePair.Value));
					}
					jsonWriter.WriteEnd();
				}
				if (attributes != null)
				{
					jsonWriter.WritePropertyName(StringResources.Table.Get(914));
					jsonWriter.WriteStartArray();
					if (attributes != null)
					{
						foreach (KeyValuePair<string, object> attribute in attributes)
						{
							jsonWriter.WriteValue(this.WriteNameValueParameter(version, attribute.Key, attribute.Value));
						}
					}
					jsonWriter.WriteEnd();
				}
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1156), stringWriter.ToString());
		}

		/// <summary>
		/// Property order is databaseObject, application-type flag, user flag, type name, value,
		/// reference. GetMethodGetDatabaseObjectDesignSetting sends the first four of these under
		/// the same indices.
		/// </summary>
		public JsonMethod GetMethodSaveDatabaseObjectDesignSetting(int version, string databaseObject, bool forApplicationType, bool forUser, string typeName, string value, string reference)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(1168));
				jsonWriter.WriteValue(databaseObject);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1174));
				jsonWriter.WriteValue(forApplicationType);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1184));
				jsonWriter.WriteValue(forUser);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1192));
				jsonWriter.WriteValue(typeName);
				jsonWriter.WritePropertyName(StringResources.Table.Get(362));
				jsonWriter.WriteValue(value);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1200));
				jsonWriter.WriteValue(reference);
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1208), stringWriter.ToString());
		}

		/// <summary>
		/// Writes a date range for one database object as two DateTime properties.
		/// </summary>
		public JsonMethod GetMethodRefreshDatabaseObjectIndex(int version, string databaseObject, DateTime fromDate, DateTime toDate)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(1168));
				jsonWriter.WriteValue(databaseObject);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1220));
				// DateTime is written through the configured writer, so its format and time-zone
				// handling come from SetJSONWriterSettings and the writer defaults. The range bounds are
				// sent as given, with no check that fromDate precedes toDate.
				jsonWriter.WriteValue(fromDate);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1228));
				jsonWriter.WriteValue(toDate);
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1236), stringWriter.ToString());
		}

		/// <summary>
		/// Builds the payload without a user flag or reference, and identifies the setting by name
		/// instead.
		/// </summary>
		public JsonMethod GetMethodSaveDatabaseObjectDesignByNameSetting(int version, string databaseObject, bool forApplicationType, string name, string typeName, string value)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(1168));
				jsonWriter.WriteValue(databaseObject);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1174));
				jsonWriter.WriteValue(forApplicationType);
				jsonWriter.WritePropertyName(StringResources.Table.Get(22));
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1192));
				jsonWriter.WriteValue(typeName);
				jsonWriter.WritePropertyName(StringResources.Table.Get(362));
				jsonWriter.WriteValue(value);
				jsonWriter.WriteEndObject();
			}
			// GetMethodUpdateDatabaseObjectDesignByNameSetting writes a byte-for-byte identical
			// payload for the same arguments, so the receiver tells save from update only by this
			// method identifier.
			return new JsonMethod(StringResources.Table.Get(1248), stringWriter.ToString());
		}

        /// <summary>
        /// Differs from GetMethodSaveDatabaseObjectDesignByNameSetting only in the identifier at
        /// index 1262.
        /// </summary>
        public JsonMethod GetMethodUpdateDatabaseObjectDesignByNameSetting(int version, string databaseObject, bool forApplicationType, string name, string typeName, string value)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(StringResources.Table.Get(1168));
                jsonWriter.WriteValue(databaseObject);
                jsonWriter.WritePropertyName(StringResources.Table.Get(1174));
                jsonWriter.WriteValue(forApplicationType);
                jsonWriter.WritePropertyName(StringResources.Table.Get(22));
                jsonWriter.WriteValue(name);
                jsonWriter.WritePropertyName(StringResources.Table.Get(1192));
                jsonWriter.WriteValue(typeName);
                jsonWriter.WritePropertyName(StringResources.Table.Get(362));
                jsonWriter.WriteValue(value);
                jsonWriter.WriteEndObject();
            }
            return new JsonMethod(StringResources.Table.Get(1262), stringWriter.ToString());
        }

        /// <summary>
        /// Sends a single identifier property at index 48, and nothing else.
        /// </summary>
        public JsonMethod GetMethodDeleteDatabaseObjectDesign(int version, string gUID)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(48));
				jsonWriter.WriteValue(gUID);
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1276), stringWriter.ToString());
		}

		/// <summary>
		/// Builds the read request matching the save design-setting request, with no value or
		/// reference.
		/// </summary>
		public JsonMethod GetMethodGetDatabaseObjectDesignSetting(int version, string databaseObject, bool forApplicationType, bool forUser, string typeName)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(1168));
				jsonWriter.WriteValue(databaseObject);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1174));
				jsonWriter.WriteValue(forApplicationType);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1184));
				jsonWriter.WriteValue(forUser);
				jsonWriter.WritePropertyName(StringResources.Table.Get(1192));
				jsonWriter.WriteValue(typeName);
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1286), stringWriter.ToString());
		}

		/// <summary>
		/// Methods with no arguments send string.Empty as the payload, not an empty JSON object,
		/// and SetJSONWriterSettings is never applied.
		/// </summary>
		public JsonMethod GetMethodGetActiveClientData()
		{
			return new JsonMethod(StringResources.Table.Get(1298), string.Empty);
		}

		/// <summary>
		/// Like the other parameterless getters, returns an identifier with an empty payload and
		/// never builds a writer.
		/// </summary>
		public JsonMethod GetMethodGetServerVersion()
		{
			return new JsonMethod(StringResources.Table.Get(1310), string.Empty);
		}

		public JsonMethod GetMethodGetActiveUserData()
		{
			return new JsonMethod(StringResources.Table.Get(1320), string.Empty);
		}

		/// <summary>
		/// Unlike the parameterless getters, this one still runs the configured writer and sends an
		/// empty object "{}" instead of an empty string.
		/// </summary>
		public JsonMethod GetMethodGetDatabaseObjectSettings(int version)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1332), stringWriter.ToString());
		}

		/// <summary>
		/// Both arrays are always written, and a null list throws NullReferenceException in its
		/// foreach. The lists are not paired or length-checked: GUIDs ["a","b"] with names [] yield
		/// a two-element array and an empty one.
		/// </summary>
		public JsonMethod GetMethodGetWindowsClientAuthorizations(int version, List<string> authorizationGUIDs, List<string> authorizationNames)
		{
			StringWriter stringWriter = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
			{
				this.SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName(StringResources.Table.Get(1342));
				jsonWriter.WriteStartArray();
				foreach (string value in authorizationGUIDs)
				{
					// A null entry in either list is written as JSON null and is not skipped.
					jsonWriter.WriteValue(value);
				}
				jsonWriter.WriteEnd();
				jsonWriter.WritePropertyName(StringResources.Table.Get(1352));
				jsonWriter.WriteStartArray();
				foreach (string authorizationName in authorizationNames)
				{
					jsonWriter.WriteValue(authorizationName);
				}
				jsonWriter.WriteEnd();
				// Both arrays are closed before this, so the object ends balanced.
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(StringResources.Table.Get(1362), stringWriter.ToString());
		}
	}
}
