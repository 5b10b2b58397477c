/*
 * Builds the JSON request bodies for record editing, record copying, database object properties
 * and account password calls. Each method writes one JSON object with a JsonTextWriter into a
 * StringWriter, applies the version's writer settings, and wraps the finished text in a JsonMethod
 * together with a fixed "UtilesToClient_Manager." call name. The methods share no state and can be
 * called in any order. Field collections are walked as key/value pairs, and each nested item comes
 * from WriteJonResultObjectData or WriteNameValueParameter and is written as one array element.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Velrinex;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Database;

namespace Velrinex.Client.Common.Json
{
	public partial class Json
	{
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodGetDatabaseObjectProperties(int version, string databaseObject)
		{
			// The version's writer settings are applied before the object is opened, in every body
			// this class builds.
			var jsonText = new StringWriter(new StringBuilder());
			// Disposing the writer also closes the StringWriter, but the StringWriter's text can
			// still be read afterwards, so ToString after the block returns the complete object.
			using (JsonWriter jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("DatabaseObject");
				// A null databaseObject is written as a JSON null, not skipped, so the property is
				// always present.
				jsonWriter.WriteValue(databaseObject);
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod("UtilesToClient_Manager.GetDatabaseObjectProperties", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodGetAllDatabaseObjectsProperties(int version)
		{
			var jsonText = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				// With no properties between start and end, the body is the empty object "{}", so
				// a valid JSON object is still sent.
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod("UtilesToClient_Manager.GetAllDatabaseObjectProperties", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodGetLastChangeDatabaseObject(int version, string databaseObject)
		{
			var jsonText = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("DatabaseObject");
				jsonWriter.WriteValue(databaseObject);
				jsonWriter.WriteEndObject();
			}
			// Same body shape as GetMethodGetDatabaseObjectProperties; only the call name differs.
			return new JsonMethod("UtilesToClient_Manager.GetLastChangeDatabaseObject", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodGetActions(int version)
		{
			var jsonText = new StringWriter(new StringBuilder());
			using (JsonWriter jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				// Like GetMethodGetAllDatabaseObjectsProperties, this sends "{}".
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod("UtilesToClient_Manager.GetActions", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodGetObjectFields(int version, List<string> databaseObjects)
		{
			var jsonText = new StringWriter();
			JsonMethod result;
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("DatabaseObjects");
				// The list must not be null, because foreach over null throws. An empty list gives
				// "DatabaseObjects":[], and ["A","B"] gives "DatabaseObjects":["A","B"].
				jsonWriter.WriteStartArray();
				foreach (string value in databaseObjects)
				{
					jsonWriter.WriteValue(value);
				}
				// WriteEnd closes the innermost open container, which here is the array, so
				// WriteEndObject then closes the outer object.
				jsonWriter.WriteEnd();
				jsonWriter.WriteEndObject();
			}
			// The result is built after the using block, so the writer has finished writing the
			// body.
			result = new JsonMethod("UtilesToClient_Manager.GetObjectFields", jsonText.ToString());
			return result;
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodDataSetEdit(int version, string name, string rowGUID, cFields fields, bool setControlState, bool removeEditFlag, Dictionary<string, object> attributes)
		{
			var jsonText = new StringWriter();
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("name");
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName("rowGUID");
				jsonWriter.WriteValue(rowGUID);
				jsonWriter.WritePropertyName("setControlState");
				jsonWriter.WriteValue(setControlState);
				jsonWriter.WritePropertyName("removeEditFlag");
				jsonWriter.WriteValue(removeEditFlag);
				// The "fields" property is left out when fields is null. Otherwise only the
				// dictionary keys are sent, without field values: fields keyed "Id" and "Name"
				// give "fields":["Id","Name"].
				if (fields != null)
				{
					jsonWriter.WritePropertyName("fields");
					jsonWriter.WriteStartArray();
					foreach (KeyValuePair<string, cField> c in fields)
					{
						jsonWriter.WriteValue(c.Key);
					}
					jsonWriter.WriteEnd();
				}
				// The "attributes" property is left out entirely when the dictionary is null. An
				// empty dictionary still produces "attributes":[].
				if (attributes != null)
				{
					jsonWriter.WritePropertyName("attributes");
					jsonWriter.WriteStartArray();
					if (attributes != null)
					{
						foreach (KeyValuePair<string, object> keyValuePair in attributes)
						{
							// Each pair is turned into one array element by
							// WriteNameValueParameter, using the same version as the rest of the
							// body.
							jsonWriter.WriteValue(WriteNameValueParameter(version, keyValuePair.Key, keyValuePair.Value));
						}
					}
					jsonWriter.WriteEnd();
				}
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod("UtilesToClient_Manager.DataSetEdit", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodDataSetDelete(int version, string name, string rowGUID)
		{
			var jsonText = new StringWriter();
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("name");
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName("rowGUID");
				jsonWriter.WriteValue(rowGUID);
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod("UtilesToClient_Manager.DataSetDelete", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodCopyRecord(int version, string name, string gUID, cFields fields)
		{
			var jsonText = new StringWriter();
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("name");
				jsonWriter.WriteValue(name);
				// The server reads this property as "guid", unlike the "rowGUID" used by the other
				// record calls. Property names are matched by exact spelling, so the two must not
				// be unified.
				jsonWriter.WritePropertyName("guid");
				jsonWriter.WriteValue(gUID);
				jsonWriter.WritePropertyName("fields");
				jsonWriter.WriteStartArray();
				// Every field is sent whatever its Changed flag, so a copy carries the full
				// record. fields must not be null here.
				foreach (KeyValuePair<string, cField> keyValuePair in fields)
				{
					jsonWriter.WriteValue(WriteJonResultObjectData(version, keyValuePair.Value));
				}
				jsonWriter.WriteEnd();
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod("UtilesToClient_Manager.CopyRecord", jsonText.ToString());
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodDataSetUpdate(int version, string name, string rowGUID, cFields fields, bool setControlState)
		{
			var jsonText = new StringWriter();
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("name");
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName("rowGUID");
				jsonWriter.WriteValue(rowGUID);
				jsonWriter.WritePropertyName("setControlState");
				jsonWriter.WriteValue(setControlState);
				jsonWriter.WritePropertyName("fields");
				jsonWriter.WriteStartArray();
				// fields must not be null, because the loop runs without a check.
				foreach (KeyValuePair<string, cField> keyValuePair in fields)
				{
					// Only changed fields are sent. If none are changed, the body still contains
					// "fields":[], so the call goes out with no field data.
					if (keyValuePair.Value.Changed)
					{
						jsonWriter.WriteValue(WriteJonResultObjectData(version, keyValuePair.Value));
					}
				}
				jsonWriter.WriteEnd();
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(
				"UtilesToClient_Manager.DataSetUpdate",
				jsonText.ToString()
			);
		}
		//----------------------------------------------------------------------------
		public JsonMethod GetMethodUpdateUserAccountSettings(int version, string oldPassword, string newPassword)
		{
			var jsonText = new StringWriter();
			JsonMethod result;
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("OldPassword");
				// Both passwords are written as plain JSON string values in the body. A null
				// argument becomes a JSON null.
				jsonWriter.WriteValue(oldPassword);
				jsonWriter.WritePropertyName("NewPassword");
				jsonWriter.WriteValue(newPassword);
				jsonWriter.WriteEndObject();
				// Unlike the record methods, the JsonMethod is created inside the using block,
				// after WriteEndObject has completed the object.
				result = new JsonMethod(
					"UtilesToClient_Manager.UpdateUserAccountSettings",
					jsonText.ToString()
				);
			}
			return result;
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodComparePasswords(int version, string password)
		{
			var jsonText = new StringWriter();
			JsonMethod result;
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("Password");
				// The password is sent as the only property. Any comparison happens on the
				// receiving side, not in this method.
				jsonWriter.WriteValue(password);
				jsonWriter.WriteEndObject();
				result = new JsonMethod(
					"UtilesToClient_Manager.ComparePasswords",
					jsonText.ToString()
				);
			}
			return result;
		}
		//----------------------------------------------------------------------------	
		public JsonMethod GetMethodDataSetDoEvents(int version, string name, string rowGUID, string fieldName, cFields fields, bool setControlState)
		{
			var jsonText = new StringWriter();
			using (var jsonWriter = new JsonTextWriter(jsonText))
			{
				SetJSONWriterSettings(version, jsonWriter);
				jsonWriter.WriteStartObject();
				jsonWriter.WritePropertyName("name");
				jsonWriter.WriteValue(name);
				jsonWriter.WritePropertyName("rowGUID");
				jsonWriter.WriteValue(rowGUID);
				// The property key "wszName" carries fieldName. The receiver expects this exact
				// key, so it must stay as written.
				jsonWriter.WritePropertyName("wszName");
				jsonWriter.WriteValue(fieldName);
				jsonWriter.WritePropertyName("setControlState");
				jsonWriter.WriteValue(setControlState);
				// The body lists the changed fields alongside the field name in "wszName", so the
				// receiver gets both the current edits and the field the call concerns.
				jsonWriter.WritePropertyName("fields");
				jsonWriter.WriteStartArray();
				foreach (KeyValuePair<string, cField> keyValuePair in fields)
				{
					// This uses the same Changed filter as GetMethodDataSetUpdate, so unchanged
					// fields are left out of the events request too.
					if (keyValuePair.Value.Changed)
					{
						jsonWriter.WriteValue(
							WriteJonResultObjectData(
								version,
								keyValuePair.Value
							)
						);
					}
				}
				jsonWriter.WriteEnd();
				jsonWriter.WriteEndObject();
			}
			return new JsonMethod(
				"UtilesToClient_Manager.DataSetDoEvents",
				jsonText.ToString()
			);
		}
	}
}
