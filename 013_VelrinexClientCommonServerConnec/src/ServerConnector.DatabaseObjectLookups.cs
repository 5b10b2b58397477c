/*
 * Resolves metadata about database objects for the client: names, GUIDs, captions, group info,
 * permission flags, combo box type and fulltext search type. The synchronous lookups read either
 * the server data cache from ServerDataCacheManager.GetCache(this) or the Databases row
 * collection, match rows by NAME or GUID, and take the first match. The asynchronous lookups run
 * internal methods inside AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException, each with the
 * argument 5. When no row matches, string results fall back to an empty string, or to "LIST" for
 * combo box types.
 */
using Velrinex.Client.Common.PluginAttribute;
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>
        /// Returns the COMBOBOXTYPE of the first Databases row whose NAME equals the given name,
        /// using an exact, case-sensitive string comparison. It falls back to "LIST" when the guard
        /// below fails, when no row matches, or when the column is empty.
        /// </summary>
        public string GetDatabaseObjectComboBoxType(string databaseObjectName)
        {
            // The column is read only when the cached TABLE definition lists a FULLTEXTSEARCHTYPE
            // field; otherwise the method goes straight to "LIST".
            if (FulltextSearchTypeFieldExists())
            {
                var row = from r in Databases where r["NAME"].ToString() == databaseObjectName select r["COMBOBOXTYPE"].ToString();

                // The loop returns on the first match, so a row whose COMBOBOXTYPE is empty yields
                // "LIST", and one holding "TREE" yields "TREE".
                foreach (string current in row)
                    return current != string.Empty ? current : "LIST";
            }

            return "LIST";
        }

        /// <summary>
        /// Runs the synchronous GetDesignSettingDatabaseObject on a thread-pool thread inside the
        /// timeout wrapper.
        /// </summary>
        public async Task<IObjectDesignSetting> GetDatabaseObjectDesignSetting(string databaseObjectName, bool forApplicationType, bool forUser, string typeName)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                IObjectDesignSetting design = null;
                // Clears the offline flag before the lookup. GetDatabaseObjectFulltextSearchType
                // returns empty while that flag is set, so after this call it reads Databases
                // again.
                IsOffline = false;
                design = await Task.Run(() => GetDesignSettingDatabaseObject(databaseObjectName, forApplicationType, forUser, typeName));

                return design;
            });
        }

        /// <summary>
        /// Delegates to GetDatabaseObjectFieldGUIDInternal under the same timeout wrapper as the
        /// other async lookups.
        /// </summary>
        public async Task<string> GetDatabaseObjectFieldGUID(string databaseObjectName, string field)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                return await GetDatabaseObjectFieldGUIDInternal(databaseObjectName, field);
            });
        }

        /// <summary>
        /// Delegates to GetGlobalSettingInternal under the shared timeout wrapper.
        /// </summary>
        public async Task<string> GetGlobalSetting(string key)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                return await GetGlobalSettingInternal(key);
            });

        }

        /// <summary>
        /// Checks the field list of the cached TABLE object definition for this connector.
        /// </summary>
        private bool FulltextSearchTypeFieldExists()
        {
            return ServerDataCacheManager.GetCache(this).ObjectFields["TABLE"].ObjectFields.Exists("FULLTEXTSEARCHTYPE");
        }

        /// <summary>
        /// Uses the same guarded row lookup as GetDatabaseObjectComboBoxType, but defaults to an
        /// empty string instead of "LIST".
        /// </summary>
        public string GetDatabaseObjectFulltextSearchType(string databaseObjectName)
        {
            if (FulltextSearchTypeFieldExists())
            {
                // While the connector is marked offline, Databases is not consulted at all.
                if (IsOffline)
                    return string.Empty;

                var row = from r in Databases where r["NAME"].ToString() == databaseObjectName select r["FULLTEXTSEARCHTYPE"].ToString();

                // The first row with a matching NAME wins; later duplicates are ignored.
                foreach (var current in row)
                {
                    return current != string.Empty ? current : string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Tries the cache's TableNameToGuid map first, then scans Databases by exact NAME. It
        /// returns an empty string when neither source knows the name.
        /// </summary>
        public string GetDatabaseObjectGUID(string databaseObjectName)
        {
            if (ServerDataCacheManager.GetCache(this).TableNameToGuid.TryGetValue(databaseObjectName, out var databaseObjectGuid))
                return databaseObjectGuid;

            var row = from r in Databases where r["NAME"].ToString() == databaseObjectName select r;

            foreach (var current in row)
                return current["GUID"].ToString();

            return string.Empty;
        }

        /// <summary>
        /// Delegates to GetDatabaseObjectNameInternal under the shared timeout wrapper.
        /// </summary>
        public async Task<string> GetDatabaseObjectName(string fieldName, string baseDatabaseObject)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                return await GetDatabaseObjectNameInternal(fieldName, baseDatabaseObject);
            });
        }

        /// <summary>
        /// Does the reverse of GetDatabaseObjectGUID, but scans only Databases, without a cache
        /// map. It uses an exact GUID string match, takes the first row, and returns empty when
        /// nothing matches.
        /// </summary>
        public string GetDatabaseObjectNameFromGUID(string guid)
        {
            var row = from r in Databases where r["GUID"].ToString() == guid select r;

            foreach (var current in row)
                return current["NAME"].ToString();

            return string.Empty;
        }

        /// <summary>
        /// Convenience overload that keeps only the captions and group values.
        /// </summary>
        public void GetDatabaseObjectProperties(string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName, ref string groupCaption)
        {
            var allowAdd = false;
            string comboType = string.Empty;
            string fulltext = string.Empty;

            // One local is passed by ref for all five flags, so each write overwrites the previous
            // one. The results are discarded, as are comboType and fulltext.
            GetDatabaseObjectProperties(databaseObjectName, ref captionSingular, ref captionPlural, ref groupName, ref groupCaption, ref allowAdd, ref allowAdd, ref allowAdd, ref allowAdd, ref allowAdd, ref comboType, ref fulltext);
        }

        public void GetDatabaseObjectProperties(string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName, ref string groupCaption,
            ref bool allowAddNew, ref bool allowEdit, ref bool allowDelete, ref bool allowShow, ref bool showOnStartScreen, ref string comboBoxType, ref string fulltextSearchType)
        {
            // Unlike the other lookups, this one matches the cached Tables list ignoring case, so
            // "customer" finds a table named "CUSTOMER".
            var t = ServerDataCacheManager.GetCache(this).Tables.FirstOrDefault(i =>
                string.Equals(i.Name, databaseObjectName, StringComparison.OrdinalIgnoreCase));

            // When no table matches, every ref argument keeps the value the caller passed in.
            if (t == null)
                return;

            var current = t.DataRow;

            captionSingular = current["DBOCAPTION"].ToString();
            captionPlural = current["DBOCAPTIONPLURAL"].ToString();
            groupName = current["GROUPNAME"].ToString();
            groupCaption = current["GROUPNAMECAPTION"].ToString();
            allowAddNew = current["ALLOWADDNEW"].ToBoolean();
            allowEdit = current["ALLOWEDIT"].ToBoolean();
            allowDelete = current["ALLOWDELETE"].ToBoolean();
            allowShow = current["ALLOWSHOW"].ToBoolean();
            showOnStartScreen = current["ONHOMESCREEN"].ToBoolean();

            comboBoxType = current["COMBOBOXTYPE"].ToString();

            // Maps an empty column to "LIST", the same default GetDatabaseObjectComboBoxType uses.
            if (comboBoxType == string.Empty)
                comboBoxType = "LIST";

            // fulltextSearchType is overwritten only when the column value is non-null; otherwise
            // the caller's value stays.
            if (current["FULLTEXTSEARCHTYPE"] != null)
                fulltextSearchType = current["FULLTEXTSEARCHTYPE"].ToString();
        }

        /// <summary>
        /// GUID-based convenience overload that discards the five flags through a single shared
        /// local.
        /// </summary>
        public string GetDatabaseObjectProperties(string databaseObjectGuid, ref string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName,
            ref string groupCaption)
        {
            var allowAdd = false;

            return GetDatabaseObjectProperties(databaseObjectGuid, ref databaseObjectName, ref captionSingular, ref captionPlural, ref groupName, ref groupCaption, ref allowAdd,
                ref allowAdd, ref allowAdd, ref allowAdd, ref allowAdd);
        }

        /// <summary>
        /// Copies the first Databases row whose GUID matches into the ref outputs and leaves them
        /// untouched when none matches. It always returns an empty string and does not set combo
        /// box or fulltext values.
        /// </summary>
        public string GetDatabaseObjectProperties(string databaseObjectGuid, ref string databaseObjectName, ref string captionSingular, ref string captionPlural, ref string groupName,
            ref string groupCaption,
            ref bool allowAddNew, ref bool allowEdit, ref bool allowDelete, ref bool allowShow, ref bool showOnStartScreen)
        {
            var row = from r in Databases where r["GUID"].ToString() == databaseObjectGuid select r;

            foreach (var current in row)
            {
                databaseObjectName = current["NAME"].ToString();
                captionSingular = current["DBOCAPTION"].ToString();
                captionPlural = current["DBOCAPTIONPLURAL"].ToString();
                allowAddNew = current["ALLOWADDNEW"].ToBoolean();
                allowEdit = current["ALLOWEDIT"].ToBoolean();
                allowDelete = current["ALLOWDELETE"].ToBoolean();
                allowShow = current["ALLOWSHOW"].ToBoolean();
                showOnStartScreen = current["ONHOMESCREEN"].ToBoolean();
                groupName = current["GROUPNAME"].ToString();
                groupCaption = current["GROUPNAMECAPTION"].ToString();

                // Stops after the first matching row, so later rows with the same GUID cannot
                // overwrite the outputs.
                break;
            }

            return string.Empty;

        }

        /// <summary>
        /// Delegates to GetDocumentsChildDatabaseObjectInternal under the shared timeout wrapper.
        /// </summary>
        public async Task<string> GetDocumentsChildDatabaseObject(string databaseObjectName)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                return await GetDocumentsChildDatabaseObjectInternal(databaseObjectName);
            });
        }


        /// <summary>
        /// Calls GetDocumentsChildDatabaseObject, which applies its own wrapper, so this call runs
        /// inside two nested timeout wrappers.
        /// </summary>
        public async Task<string> GetDocumentsChildDatabaseObjectAsync(string databaseObjectName)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                return await GetDocumentsChildDatabaseObject(databaseObjectName);
            });
        }

        /// <summary>
        /// Resolves a field through GetFieldInDatabaseObjectInternal under the shared timeout
        /// wrapper, handing the given cField on to it.
        /// </summary>
        public async Task<cField> GetFieldInDatabaseObject(string databaseObjectName, string fieldName, cField field)
        {
            return await AsyncHelperRoutines.ExecuteAsyncWithTimeoutThrowException(5, async () =>
            {
                return await GetFieldInDatabaseObjectInternal(databaseObjectName, fieldName, field);
            });
        }
    }
}
