/*
 * Builds the request bodies for user-mapping, record-update, transaction and table-schema calls,
 * each paired with a fixed method identifier in a JsonMethod. Most methods follow the same
 * sequence: a StringWriter over a StringBuilder collects the text, a JsonTextWriter writes into
 * it, and SetJSONWriterSettings is applied for the given version before anything is written. Most
 * bodies are one object that starts with "objectName". The table methods add a "fields" array, and
 * each element comes from WriteJsonResultObjectField for the same version. The commit method
 * builds no body at all.
 */
using Velrinex.Types.UserMapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Text;

namespace Velrinex.Client.Common.Json
{
    public partial class Json
    {
        /// <summary>
        /// Builds the save-user-mapping request: an object whose "saveUserMappingParams" holds the
        /// parameters, written with the version's writer settings.
        /// </summary>
        public JsonMethod GetMethodSaveUserMapping(
          int version,
          SaveUserMappingParams saveUserMappingParams)
        {
            // The text stays in memory in the StringBuilder, and stringWriter.ToString() later
            // returns everything the JSON writer has put there.
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            JsonMethod methodSaveUserMapping;
            using (JsonWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                // The version's writer settings are applied before the object opens, so they
                // govern everything written below.
                this.SetJSONWriterSettings(version, jsonTextWriter);
                jsonTextWriter.WriteStartObject();
                jsonTextWriter.WritePropertyName("saveUserMappingParams");
                // The parameters are serialized separately with JsonConvert's default settings and
                // then written as a single JSON string value, so the version's writer settings do
                // not reach the nested text and it arrives escaped inside quotes, as in
                // {"saveUserMappingParams":"{\"a\":1}"}.
                jsonTextWriter.WriteValue(JsonConvert.SerializeObject(saveUserMappingParams));
                jsonTextWriter.WriteEndObject();
                // The body is read inside the using block, after WriteEndObject has closed the
                // object, so the text taken here is the complete object.
                methodSaveUserMapping = new JsonMethod("6340CE8F2A14921DFDC774E166941CF2F8EEE651C4576AB425B222542C705EC016", stringWriter.ToString());
            }
            return methodSaveUserMapping;
        }

        /// <summary>
        /// Writes only the object name, so with no extra formatting from the version's settings the
        /// name "Orders" gives {"objectName":"Orders"}. A null name is written as JSON null rather
        /// than being rejected.
        /// </summary>
        public JsonMethod GetMethodUpdateRecord(int version, string objectName)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            JsonMethod jsonMethod;
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("objectName");
                jsonWriter.WriteValue(objectName);
                jsonWriter.WriteEndObject();
                jsonMethod = new JsonMethod("BD3C041EB0B236BFEC6AF722E2C00751", stringWriter.ToString());
            }
            return jsonMethod;
        }

        /// <summary>
        /// The body has the same shape as GetMethodUpdateRecord, with the transaction name placed
        /// under "objectName". Only the method identifier tells the two requests apart.
        /// </summary>
        public JsonMethod GetMethodBeginTrans(int version, string name)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            JsonMethod jsonMethod;
            using (JsonWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonTextWriter);
                jsonTextWriter.WriteStartObject();
                jsonTextWriter.WritePropertyName("objectName");
                jsonTextWriter.WriteValue(name);
                jsonTextWriter.WriteEndObject();
                jsonMethod = new JsonMethod("B4CA2F838443BB15E2830F961F348E9C13CEDDE7", stringWriter.ToString());
            }
            return jsonMethod;
        }

        /// <summary>
        /// The body matches GetMethodBeginTrans exactly, so the method identifier alone marks the
        /// request as a rollback.
        /// </summary>
        public JsonMethod GetMethodRollbackTrans(int version, string name)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            JsonMethod jsonMethod;
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("objectName");
                jsonWriter.WriteValue(name);
                jsonWriter.WriteEndObject();
                // The identifier is obtained at run time from a call with a numeric argument
                // instead of a literal, but it is passed into JsonMethod in the same way as the
                // others.
                jsonMethod = new JsonMethod(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(406), stringWriter.ToString());
            }
            return jsonMethod;
        }

        /// <summary>
        /// Neither the name nor a version is used, so no writer settings are applied and every call
        /// gives the same identifier with an empty argument text.
        /// </summary>
        public JsonMethod GetMethodCommitTrans(string name)
        {
            return new JsonMethod("Z2Vw", string.Empty);
        }

        /// <summary>
        /// Sends the table name together with its full field list. Each field becomes one array
        /// element, in the order the list enumerates them.
        /// </summary>
        public JsonMethod GetMethodCreateTable(int version, string name, JsonFields fieldlist)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("objectName");
                jsonWriter.WriteValue(name);
                jsonWriter.WritePropertyName("fields");
                jsonWriter.WriteStartArray();
                // An empty field list still writes the "fields" property, as an empty array [],
                // while a null list fails at this foreach before any JsonMethod is returned.
                foreach (JsonField current in fieldlist)
                    jsonWriter.WriteValue(this.WriteJsonResultObjectField(version, current));
                // WriteEnd closes whichever container is innermost, here the "fields" array, so
                // the WriteEndObject that follows closes the outer object.
                jsonWriter.WriteEnd();
                jsonWriter.WriteEndObject();
            }
            // The text is read after the using block has disposed the writer, and this still works
            // because the StringBuilder keeps what was written.
            return new JsonMethod(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(430), stringWriter.ToString());
        }

        /// <summary>
        /// The body is the same as in the column methods, plus a boolean that states whether the
        /// index is unique.
        /// </summary>
        public JsonMethod GetMethodAlterTableCreateIndex(
          int version,
          string name,
          JsonFields fieldlist,
          bool unique)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonTextWriter);
                jsonTextWriter.WriteStartObject();
                jsonTextWriter.WritePropertyName("objectName");
                jsonTextWriter.WriteValue(name);
                jsonTextWriter.WritePropertyName("fields");
                jsonTextWriter.WriteStartArray();
                foreach (JsonField current in fieldlist)
                    jsonTextWriter.WriteValue(this.WriteJsonResultObjectField(version, current));
                jsonTextWriter.WriteEnd();
                jsonTextWriter.WritePropertyName("createInfo");
                // The bool is written as JSON true or false under "createInfo", after the fields
                // array has been closed.
                jsonTextWriter.WriteValue(unique);
                jsonTextWriter.WriteEndObject();
            }
            return new JsonMethod("B3D1AF3A6EC5749E94F69ED9CC06FCF07FA47D4A8F4A3C33", stringWriter.ToString());
        }

        /// <summary>
        /// Uses the same name-and-fields shape as index creation but leaves out "createInfo", so
        /// uniqueness plays no part when dropping an index.
        /// </summary>
        public JsonMethod GetMethodAlterTableDropIndex(int version, string name, JsonFields fieldlist)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonTextWriter);
                jsonTextWriter.WriteStartObject();
                jsonTextWriter.WritePropertyName("objectName");
                jsonTextWriter.WriteValue(name);
                jsonTextWriter.WritePropertyName("fields");
                jsonTextWriter.WriteStartArray();
                foreach (JsonField current in fieldlist)
                    jsonTextWriter.WriteValue(this.WriteJsonResultObjectField(version, current));
                jsonTextWriter.WriteEnd();
                jsonTextWriter.WriteEndObject();
            }
            return new JsonMethod("QWxl8dGFibeU5kHWluZG1 8ex", stringWriter.ToString());
        }

        /// <summary>
        /// The body shape is identical to GetMethodAlterTableDropColumns, and the two requests
        /// differ only in their method identifiers.
        /// </summary>
        public JsonMethod GetMethodAlterTableAddColumns(int version, string name, JsonFields fieldlist)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("objectName");
                jsonWriter.WriteValue(name);
                jsonWriter.WritePropertyName("fields");
                jsonWriter.WriteStartArray();
                foreach (JsonField current in fieldlist)
                    jsonWriter.WriteValue(this.WriteJsonResultObjectField(version, current));
                jsonWriter.WriteEnd();
                jsonWriter.WriteEndObject();
            }
            return new JsonMethod("D5B7DBB3E907E25C05DD8DF5C6C25F25", stringWriter.ToString());
        }

        /// <summary>
        /// Lists the columns to drop, written per field in the same way as column adds, with an
        /// identifier taken from the same run-time call used for rollback and table creation.
        /// </summary>
        public JsonMethod GetMethodAlterTableDropColumns(int version, string name, JsonFields fieldlist)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("objectName");
                jsonWriter.WriteValue(name);
                jsonWriter.WritePropertyName("fields");
                jsonWriter.WriteStartArray();
                foreach (JsonField current in fieldlist)
                    jsonWriter.WriteValue(this.WriteJsonResultObjectField(version, current));
                jsonWriter.WriteEnd();
                jsonWriter.WriteEndObject();
            }
            return new JsonMethod(Gd0kbWx9GqqDF3aiR9.IopnZBXr9M7NVGgmHT.CPUjQTU8f1(482), stringWriter.ToString());
        }

        /// <summary>
        /// Both field definitions go through WriteJsonResultObjectField with the same version, so
        /// the old and new definitions are written with matching rules.
        /// </summary>
        public JsonMethod GetMethodAlterTableAlterColumn(
          int version,
          string name,
          JsonField fieldOld,
          JsonField fieldNew)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonTextWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonTextWriter);
                jsonTextWriter.WriteStartObject();
                jsonTextWriter.WritePropertyName("objectName");
                jsonTextWriter.WriteValue(name);
                // The old definition is written under this fixed property name. Changing or
                // swapping this name would change which definition the body presents as the old
                // one.
                jsonTextWriter.WritePropertyName("F54F1227D00EB315B791B3F70290C6E6");
                jsonTextWriter.WriteValue(this.WriteJsonResultObjectField(version, fieldOld));
                // The new definition follows under its own fixed name, after the old one, and the
                // object is then closed.
                jsonTextWriter.WritePropertyName("51C39FA0FB3874015C8B10ECA9A88C31");
                jsonTextWriter.WriteValue(this.WriteJsonResultObjectField(version, fieldNew));
                jsonTextWriter.WriteEndObject();
            }
            return new JsonMethod("6F8804D0ED067531FD290A2F8F6E822B", stringWriter.ToString());
        }

        /// <summary>
        /// Builds a body that holds only the table name under "objectName", written with the
        /// version's writer settings, with no fields or key columns.
        /// </summary>
        public JsonMethod GetMethodAlterTableAddPrimaryKey(int version, string name)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                this.SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("objectName");
                jsonWriter.WriteValue(name);
            }
            // As with the other schema methods, the body text is read from the StringWriter once
            // the using block has ended.
            return new JsonMethod("T2Jq5CDBzZl4", stringWriter.ToString());
        }
    }
}
