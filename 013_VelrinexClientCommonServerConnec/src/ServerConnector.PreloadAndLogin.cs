/*
 * Extends ServerConnector with server calls for preloading linked objects, refreshing an object's
 * index and logging in. Preloading reads an object's field definitions, keeps fields whose names
 * carry an "<indexid>" marker, and collects the objects those fields link to when the connector's
 * data cache holds them as tables. It then passes that list to
 * SetDatabaseObjectFieldsAndChildsNotInList. Refresh builds a JSON method for the active JSON
 * version and runs it on the current session, and both login methods hand their arguments to
 * RegisterSessionInternal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>Sets the database objects linked by the given fields as not in list.</summary>
        /// <param name="databaseObjectName">Name of the database object.</param>
        /// <param name="fieldNames">Names of the fields.</param>
        public async Task PreloadLinkedChildObjectFields(string databaseObjectName, List<string> fieldNames)
        {
            // The same linked object is added once per field that points to it, so duplicates are
            // possible.
            List<string> linkedDatabaseObjects = new List<string>();
            cFields fields = await GetObjectFieldsWithoutCopy(databaseObjectName);
            ServerDataCache cache = ServerDataCacheManager.GetCache(this);

            foreach (string fieldName in fieldNames)
            {
                int markerIndex = fieldName.IndexOf("<indexid>", StringComparison.Ordinal);
                // IndexOf returns -1 when the marker is absent and 0 when it opens the name,
                // leaving no field prefix; both are skipped. For "Customer<indexid>" the index is
                // 8 and the prefix is "Customer".
                if (markerIndex <= 0)
                {
                    continue;
                }

                string name = fieldName.Substring(0, markerIndex);
                // The cache is the one kept for this connector, and a link counts only when some
                // cached table has the linked object's name.
                if (fields.Exists(name) && cache.Tables.Any(table => table.Name == fields.Item(name).LinkDatabaseObject))
                {
                    linkedDatabaseObjects.Add(fields.Item(name).LinkDatabaseObject);
                }
            }

            // Runs even when no field matched, with an empty list.
            await SetDatabaseObjectFieldsAndChildsNotInList(linkedDatabaseObjects);
        }

        /// <summary>Refreshes the database object.</summary>
        /// <param name="databaseObjectName">Name of the database object.</param>
        public async Task RefreshDatabaseObjectIndex(string databaseObjectName, DateTime fromDate, DateTime toDate)
        {
            JsonMethod method = new Velrinex.Client.Common.Json.Json().GetMethodRefreshDatabaseObjectIndex(ActiveJSONVersion, databaseObjectName, fromDate, toDate);

            // Any result of the server call is discarded.
            await DoMethod(SessionGUID, method.Name, method.Data, null);
        }

        public async Task Login(
            string database,
            string automaticLogoffAfter,
            string username,
            string password,
            string language,
            string applicationType,
            Guid? clientGuid)
        {
            // The false and null arguments fill the two parameters between applicationType and
            // clientGuid.
            await RegisterSessionInternal(database, automaticLogoffAfter, username, password, language, applicationType, false, null, clientGuid);
        }

        public async Task LoginSspi(
            string database,
            string automaticLogoffAfter,
            string username,
            string password,
            string language,
            string applicationType,
            Guid? clientGuid)
        {
            await RegisterSessionInternal(database, automaticLogoffAfter, username, password, language, applicationType, false, null, clientGuid);
        }
    }
}
