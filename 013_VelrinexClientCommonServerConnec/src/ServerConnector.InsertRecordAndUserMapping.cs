/*
 * Sends record inserts, user-mapping queries and inbox-relation requests to the server. Each call
 * builds a named JSON method carrying ActiveJSONVersion and passes it with SessionGUID to
 * DoMethod. The four InsertRecord overloads all end in the one taking attributes and a
 * synchronization flag; it checks add-new rights, reads the new record's GUID from the reply and
 * signals that the object changed. GetUserMappingData deserializes the whole reply with
 * Newtonsoft.Json, while InboxObjectRelateTo only checks the reply for an error element.
 */
#region Using Directives

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Types.UserMapping;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;

#endregion Using Directives

/// <summary>
/// Velrinex.Client.Common.ServerConnector
/// </summary>
namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public async Task<string> InsertRecord(string objectName, cFields fields, Dictionary<string, object>? attributes)
        {
            // Calls without the flag are treated as user-made inserts, not synchronization.
            return await InsertRecord(objectName, fields, attributes, false);
        }//InsertRecord

        public async Task<string> InsertRecord(string objectName, cFields fields, Dictionary<string, object>? attributes, bool fromSynchronization)
        {
            // Object names beginning with an underscore skip the add-new rights check. Any other
            // name needs GetDatabaseObjectAllowAddNew to return true, or the insert stops before
            // anything is sent.
            if ((objectName.StartsWith("_") == false) && (GetDatabaseObjectAllowAddNew(objectName) == false))
                throw new AuthorizationException(string.Format(ClientResources.Global__txtNoRightsForTable_Text, this.LoginData.Username, objectName));

            string ret = string.Empty;

            Json.Json json = new Json.Json();
            JsonMethod jm = json.GetMethodDataSetInsert(ActiveJSONVersion, objectName,
                fields,
                fromSynchronization,
                attributes);

            string jsonData = await DoMethod(SessionGUID, jm.Name, jm.Data);
            // An empty reply yields an empty string, and no change notification is raised.
            if (jsonData.Length > 0)
            {
                JsonElement jsonElement = new JsonElement(jsonData);
                // The change notification runs before the GUID is read, so it still fires if the
                // reply lacks that element.
                DoAfterDatabaseObjectChanged(objectName);
                // The returned value is the GUID element of the server's reply, taken as the new
                // record's identifier.
                ret = jsonElement.Elements[cProject.cProject_Common.GUID].ValueString;
            }
            else
                ret = string.Empty;

            return ret;
        }//InsertRecord

        public async Task<string> InsertRecord(string objectName, cFields fields, bool fromSynchronization)
        {
            // A null attributes dictionary is passed through to the JSON builder unchanged.
            return await InsertRecord(objectName, fields, null, fromSynchronization);
        }//InsertRecord

        public async Task<string> InsertRecord(string objectName, cFields fields)
        {
            return await InsertRecord(objectName, fields, null, false);
        }//InsertRecord

        public async Task<UserMappingData> GetUserMappingData()
        {
            try
            {
                Json.Json json = new Json.Json();
                JsonMethod jm = json.GetMethodGetUserMappingData(ActiveJSONVersion
                    );

                string jsonData = await DoMethod(SessionGUID, jm.Name, jm.Data);

                UserMappingData ret = Newtonsoft.Json.JsonConvert.DeserializeObject<UserMappingData>(jsonData);

                return ret;
            }
            catch (Exception e)
            {
                // The exception is logged with the internal error text, then rethrown with its
                // original stack trace.
                Log.Error(this, e, cSystem.cSystem_InternalErrorText);
                throw;
            }
        }//GetUserMappingData

        public async Task InboxObjectRelateTo(string? inboxGuid, string? toDatabaseObject, string? toRecordGuid, string? toRecordGuidField)
        {
            Json.Json json = new Json.Json();
            JsonMethod jm = json.GetMethodInboxObjectRelateTo(ActiveJSONVersion
                , inboxGuid
                , toDatabaseObject
                , toRecordGuid
                , toRecordGuidField
                );

            string jsonData = await DoMethod(SessionGUID, jm.Name, jm.Data);
            // An empty reply counts as success.
            if (jsonData.Length > 0)
            {
                JsonElement jsonElement = new JsonElement(jsonData);
                // A reply holding the error element becomes a plain Exception carrying the
                // server's error text; any other reply is ignored.
                if (jsonElement.Elements.Exists(cSystem.cSystem_Error_Json_Text) == true)
                    throw new Exception(jsonElement.Elements[cSystem.cSystem_Error_Json_Text].Value.ToString());
            }
        }//InboxInsertRecordRelateTo
    }//ServerConnector
}//Velrinex.Client.Common.ServerConnector
