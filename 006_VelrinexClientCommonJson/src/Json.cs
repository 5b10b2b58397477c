/*
 * Builds the request payloads that pair a server method name with its arguments as JSON text. Each
 * builder creates a JsonTextWriter over a StringWriter and passes it through SetJSONWriterSettings
 * with the caller's version. It then writes one JSON object of named properties and wraps the
 * method name and the resulting text in a JsonMethod. The writer is disposed in a finally block or
 * a using statement, even when writing throws. GetBatchedServerMethod folds JsonMethod values from
 * the other builders into one BatchedServerCall so they can be sent together. The builders keep no
 * state between calls, and each call writes into its own buffer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.AdminSettings;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Json
{
    public partial class Json
    {
        /// <summary>
        /// Every builder calls this before its first write, so the version-dependent writer
        /// settings from JsonMethods apply to the whole payload.
        /// </summary>
        private void SetJSONWriterSettings(int version, JsonWriter jsonWriter)
        {
            JsonMethods.SetJSONWriterSettings(version, jsonWriter);
        }

        /// <summary>
        /// The writer is configured but never written to, so the returned method carries an empty
        /// string as its data, unlike the parameterless builders below, which carry an empty
        /// object.
        /// </summary>
        public JsonMethod GetMethodGetServerInfo(int version)
        {
            JsonTextWriter jsonWriter = null;
            JsonMethod method = null;
            try
            {
                jsonWriter = new JsonTextWriter(new StringWriter(new StringBuilder()));

                SetJSONWriterSettings(version, jsonWriter);

                if (method == null)
                {
                    method = new JsonMethod("GetServerInfo", string.Empty);
                }
            }
            finally
            {
                if (jsonWriter != null)
                    ((IDisposable)jsonWriter).Dispose();
            }

            return method;
        }

        /// <summary>
        /// Produces {"Methods":[{"name":...,"Data":...},...]} in the same order as the array. An
        /// empty array yields an empty Methods list. A null array or a null element throws before
        /// any method is returned.
        /// </summary>
        public JsonMethod GetBatchedServerMethod(int version, JsonMethod[] methods)
        {
            StringBuilder sb = new StringBuilder();

            JsonTextWriter writer = null;
            JsonMethod callMethod;
            try
            {
                writer = new JsonTextWriter(new StringWriter(sb));

                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName("Methods");
                writer.WriteStartArray();

                JsonMethod[] _methodArray = methods;
                for (int i = 0; i < _methodArray.Length; i++)
                {
                    JsonMethod method = _methodArray[i];
                    writer.WriteStartObject();

                    // The key casing, lower-case "name" beside capitalised "Data", is part of the
                    // format the receiver reads, so keep both as written.
                    writer.WritePropertyName("name");
                    writer.WriteValue(method.Name);

                    // Data is written as a string value, not as nested JSON. Each inner payload is
                    // escaped, so {"a":1} becomes "{\"a\":1}", and the receiver must parse it a
                    // second time.
                    writer.WritePropertyName("Data");
                    writer.WriteValue(method.Data);
                    writer.WriteEndObject();
                }

                writer.WriteEndArray();
                writer.WriteEndObject();

                // The text is read after the closing brace is written and before the writer is
                // disposed in the finally block.
                callMethod = new JsonMethod("BatchedServerCall", sb.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return callMethod;
        }

        /// <summary>
        /// Forwards to the full overload with JsonMethods.DefaultVersion as the jSONVersion written
        /// into the payload. The version argument still only selects the writer settings.
        /// </summary>
        public JsonMethod GetMethodRegisterSession(int version, string gUID, string iP, string databaseName, string automaticLogoffAfter, string username, string password, string language, string applicationType, Guid ?sspiSessionId = null, Guid ?clientGuid = null, string timeZone = null)
        {
            return GetMethodRegisterSession(version, gUID, iP, databaseName, automaticLogoffAfter, username, password, language, applicationType,
                JsonMethods.DefaultVersion, sspiSessionId, clientGuid, timeZone);
        }

        /// <summary>
        /// Two numbers are in play here: version configures the writer, and jSONVersion is sent as
        /// a property. sspiSessionId is always written and becomes JSON null when absent.
        /// clientGUID and timeZone are left out entirely when they are not given.
        /// </summary>
        public JsonMethod GetMethodRegisterSession(int version, string gUID, string iP, string databaseName, string automaticLogoffAfter, string username, string password, string language, string applicationType, int jSONVersion, Guid ?sspiSessionId = null, Guid ?clientGuid = null, string timeZone = null)
        {
            StringBuilder sb = new StringBuilder();
            using (JsonWriter writer = new JsonTextWriter(new StringWriter(sb)))
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName("gUID");
                writer.WriteValue(gUID);
                writer.WritePropertyName("iP");
                writer.WriteValue(iP);
                writer.WritePropertyName("databaseName");
                writer.WriteValue(databaseName);
                writer.WritePropertyName("automaticLogoffAfter");
                writer.WriteValue(automaticLogoffAfter);
                writer.WritePropertyName("username");
                writer.WriteValue(username);
                writer.WritePropertyName("password");
                writer.WriteValue(password);
                writer.WritePropertyName("language");
                writer.WriteValue(language);
                writer.WritePropertyName("sspiSessionId");
                writer.WriteValue(sspiSessionId);
                writer.WritePropertyName("applicationType");
                writer.WriteValue(applicationType);
                // Taken from the calling thread's current culture at build time, such as "en-US",
                // not from the language argument.
                writer.WritePropertyName("uiCulture");
                writer.WriteValue(CultureInfo.CurrentCulture.Name);

                // The key here is "clientGUID", with upper-case GUID, which differs from the
                // clientGuid parameter name.
                if (clientGuid.HasValue)
                {
                    writer.WritePropertyName("clientGUID");
                    writer.WriteValue(clientGuid);
                }

                if (timeZone != null)
                {
                    writer.WritePropertyName("timeZone");
                    writer.WriteValue(timeZone);
                }

                writer.WritePropertyName("jSONVersion");
                writer.WriteValue(jSONVersion);

                writer.WriteEndObject();

                // Returning inside the using block still disposes the writer, and the text has
                // already been captured in sb.
                return new JsonMethod("RegisterSession", sb.ToString());
            }
        }

        /// <summary>
        /// Sends the session id together with the raw token encoded as Base64. For example, the
        /// bytes 1, 2, 3 are sent as "AQID". A null token makes Convert.ToBase64String throw, so no
        /// method is returned.
        /// </summary>
        public JsonMethod GetMethodEstablishSspiSession(int version, Guid sspiSessionId, byte[] sspiToken)
        {
            JsonMethod method;
            StringWriter sw = new StringWriter(new StringBuilder());
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName("sspiSessionId");
                writer.WriteValue(sspiSessionId);

                writer.WritePropertyName("sspiToken");
                writer.WriteValue(Convert.ToBase64String(sspiToken));

                writer.WriteEndObject();

                method = new JsonMethod("EstablishSspiSession", sw.ToString());
            }
            return method;
        }

        /// <summary>
        /// Carries no arguments, so the payload is an empty object. The same shape is used by
        /// DeregisterSession, GetUserMappingData and GetMethodByName.
        /// </summary>
        public JsonMethod GetMethodBuildSolution(int version)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();
                writer.WriteEndObject();

                method = new JsonMethod("BuildSolution", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        /// <summary>
        /// Sends name, action and recordGUID as strings in that order. A null argument is written
        /// as JSON null rather than being omitted.
        /// </summary>
        public JsonMethod GetMethodDatabaseObjectDoAction(int version, string name, string action, string recordGUID)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName("name");
                writer.WriteValue(name);

                writer.WritePropertyName("action");
                writer.WriteValue(action);

                writer.WritePropertyName("recordGUID");
                writer.WriteValue(recordGUID);

                writer.WriteEndObject();

                method = new JsonMethod("DatabaseObjectDoAction", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        /// <summary>
        /// Sends the workflow change for one record, including a numeric percentValue and a
        /// free-text reason.
        /// </summary>
        public JsonMethod GetMethodDatabaseObjectSetWorkflowState(int version, string name, string workflowState, string recordGUID, double percentValue, string reason, bool isDigitallySigned)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName("name");
                writer.WriteValue(name);

                writer.WritePropertyName("workflowState");
                writer.WriteValue(workflowState);

                writer.WritePropertyName("recordGUID");
                writer.WriteValue(recordGUID);

                writer.WritePropertyName("percentValue");
                writer.WriteValue(percentValue);

                writer.WritePropertyName("reason");
                writer.WriteValue(reason);

                writer.WritePropertyName("isDigitallySigned");
                // The flag is sent as the number 1 or 0 rather than as a JSON boolean, so true
                // becomes "isDigitallySigned":1.
                writer.WriteValue(isDigitallySigned ? 1 : 0);

                writer.WriteEndObject();

                method = new JsonMethod("DatabaseObjectSetWorkflowState", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        /// <summary>
        /// The properties are written in a different order from the parameters: toDatabaseObject
        /// comes second in the signature but last in the payload. Receivers that read by key are
        /// unaffected by this order.
        /// </summary>
        public JsonMethod GetMethodInboxObjectRelateTo(int version, string inboxGUID, string toDatabaseObject, string toRecordGUID, string toRecordGUIDField)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();

                writer.WritePropertyName("inboxGUID");
                writer.WriteValue(inboxGUID);

                writer.WritePropertyName("toRecordGUID");
                writer.WriteValue(toRecordGUID);

                writer.WritePropertyName("toRecordGUIDField");
                writer.WriteValue(toRecordGUIDField);

                writer.WritePropertyName("toDatabaseObject");
                writer.WriteValue(toDatabaseObject);

                writer.WriteEndObject();

                method = new JsonMethod("InboxObjectRelateTo", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        /// <summary>
        /// Sends an empty object. Only the method name tells the server which call is meant.
        /// </summary>
        public JsonMethod GetMethodDeregisterSession(int version)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();
                writer.WriteEndObject();

                method = new JsonMethod("DeregisterSession", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        public JsonMethod GetMethodGetUserMappingData(int version)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();
                writer.WriteEndObject();

                method = new JsonMethod("GetUserMappingData", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        /// <summary>
        /// Lets callers send any argument-less server method by name using the same empty-object
        /// payload. methodName is passed through unchanged and is not checked.
        /// </summary>
        public JsonMethod GetMethodByName(int version, string methodName)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();
                writer.WriteEndObject();

                method = new JsonMethod(methodName, sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }

        /// <summary>
        /// The settings object is serialized separately with JsonConvert's default settings, not
        /// the version-specific writer settings. The result is then embedded as one escaped string
        /// under adminSettingsJSON, so the receiver must decode it twice.
        /// </summary>
        public JsonMethod GetMethodSaveAdminSettings(int version, AdminSettings adminSettings)
        {
            StringWriter sw = new StringWriter(new StringBuilder());
            JsonWriter writer = new JsonTextWriter(sw);

            JsonMethod method;
            try
            {
                SetJSONWriterSettings(version, writer);

                writer.WriteStartObject();
                writer.WritePropertyName("adminSettingsJSON");
                // A null adminSettings is serialized as the text "null", so the property holds the
                // string "null" rather than a JSON null.
                writer.WriteValue(JsonConvert.SerializeObject(adminSettings));
                
                writer.WriteEndObject();

                method = new JsonMethod("SaveAdminSettings", sw.ToString());
            }
            finally
            {
                if (writer != null)
                    ((IDisposable)writer).Dispose();
            }

            return method;
        }
    }
}
