using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector {
    public partial class ServerConnector : IServerConnector, IDisposable {

        public async Task<object> GetLastChangeDatabaseObjectAsync(string databaseObjectName) {
            // The plugin event is raised before the lookup, so handlers run even if the lookup
            // then fails.
            await Globals.Plugins.TriggerEvent(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3343));
            return await this.GetLastChangeDatabaseObject(databaseObjectName);
        }

        public async Task<cActions> GetObjectActions(string databaseObjectName) {
            string cacheKey = databaseObjectName + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3373);
            bool lastChange;
            object value = this.GetMemoryCache().GetValue(cacheKey, out lastChange);
            cActions cActions;
            if (value != null) {
                cActions = (cActions) value;
            } else {
                cActions = await this.LoadActions(databaseObjectName);
                this.GetMemoryCache().SetValue(cacheKey, (object) cActions);
            }
            // Callers get a new cActions built from the cached one, so changes they make do not
            // alter the cached instance.
            return new cActions(cActions, (ISchemaObject) null);
        }

        public async Task<cChildDatabaseObjects> GetObjectChildDatabaseObjects(string databaseObjectName) {
            string cacheKey = databaseObjectName + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3413);
            bool lastChange;
            object value = this.GetMemoryCache().GetValue(cacheKey, out lastChange);
            cChildDatabaseObjects childDatabaseObjects;
            if (value != null) {
                childDatabaseObjects = (cChildDatabaseObjects) value;
            } else {
                childDatabaseObjects = await this.LoadChildObjects(databaseObjectName);
                this.GetMemoryCache().SetValue(cacheKey, (object) childDatabaseObjects);
            }
            // Returns a new collection built from the cached one for the same reason as actions.
            return new cChildDatabaseObjects(childDatabaseObjects, (ISchemaObject) null);
        }

        /// <summary>
        /// Unlike the other getters this returns the cached instance itself, and onlyRemote is not
        /// read. A null load is cached and returned as null.
        /// </summary>
        public async Task<cFields> GetObjectFields(string databaseObjectName, bool onlyRemote = false) {
            string cacheKey = databaseObjectName + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3461);
            bool lastChange;
            object value = this.GetMemoryCache().GetValue(cacheKey, out lastChange);
            if (value != null) {
                return (cFields) value;
            }
            cFields loadFields = await this.LoadFields(databaseObjectName);
            this.GetMemoryCache().SetValue(cacheKey, (object) loadFields);
            return loadFields;
        }

        /// <summary>
        /// Uses its own cache key, separate from GetObjectFields. A null load is stored as null,
        /// but the caller gets an empty cFields.
        /// </summary>
        public async Task<cFields> GetObjectFieldsWithoutCopy(string databaseObjectName) {
            string cacheKey = databaseObjectName + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3478);
            bool lastChange;
            object value = this.GetMemoryCache().GetValue(cacheKey, out lastChange);
            cFields cFields;
            if (value != null) {
                cFields = (cFields) value;
            } else {
                cFields = await this.LoadFields(databaseObjectName);
                this.GetMemoryCache().SetValue(cacheKey, (object) cFields);
            }
            return cFields ?? new cFields();
        }

        public async Task<IEnumerable<IServerObject>> GetObjectsInfoAsync(IEnumerable<string> objectNames) {
            List<IServerObject> list;
            // Once every object is synchronized, names not found in the cache are skipped rather
            // than fetched, so the result may be shorter than objectNames.
            if (await ServerDataCacheManager.GetCache((IServerConnector) this).Objects.AllSynchronized()) {
                list = new List<IServerObject>();
                foreach (string name in objectNames) {
                    ServerObject serverObject = ServerDataCacheManager.GetCache((IServerConnector) this).Objects.Get(name);
                    if (serverObject != null)
                        list.Add((IServerObject) serverObject);
                }
            } else {
                // When the object cache is not fully synchronized the names are fetched directly
                // and written back, one Put for a single result and a list Put for several, so
                // later lookups can be served from the cache.
                list = PJPdvqfTrL(objectNames);
                if (list != null && list.Count == 1)
                    ServerDataCacheManager.GetCache((IServerConnector) this).Objects.Put((ServerObject) list[0]);
                else if (list != null && list.Count > 1)
                    ServerDataCacheManager.GetCache((IServerConnector) this).Objects.Put(list);
            }
            return (IEnumerable<IServerObject>) list;
        }
        public async Task<IServerObject> GetObjectInfo(string objectName) {
            ServerDataCache serverCache = ServerDataCacheManager.GetCache((IServerConnector) this);
            IServerObject serverObject = (IServerObject) serverCache.Objects.TryGet(objectName);
            if (serverObject == null) {
                // A fully synchronized cache is treated as complete: a miss means the object does
                // not exist, and no server request is made.
                if (await serverCache.Objects.AllSynchronized()) {
                    serverObject = (IServerObject) null;
                } else {
                    IEnumerable<IServerObject> objectsList = await this.GetObjectsInfoAsync((IEnumerable<string>) new string[] { objectName });
                    serverObject = objectsList == null ? (IServerObject) null : System.Linq.Enumerable.FirstOrDefault<IServerObject>(objectsList);
                }
            }
            return serverObject;
        }

        public async Task<string> GetParentDatabaseObjectFromObjectName(
          string objectName,
          string baseObjectName) {
            ServerDataCache cache = ServerDataCacheManager.GetCache((IServerConnector) this);
            // Suffix checks run before the cache lookup, so names ending in these suffixes resolve
            // without touching the object cache.
            if (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3509)))
                return baseObjectName + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3552);
            if (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3568)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3606)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3644)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3682)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3718)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3754)))))
                return baseObjectName;
            // Get is used here, not TryGet, so the name must already be in the object cache; an
            // object with a CreateTime set is its own parent and returns the base name.
            if (cache.Objects.Get(objectName).CreateTime != null)
                return baseObjectName;
            if (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3865)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3902)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3941)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3978)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4015))) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4054)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4093)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4130)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4167)))))
                return baseObjectName;
            int num1 = 0;
            int num2 = 0;
            // Walks the name up to and including the third underscore; num2 counts characters
            // consumed, so Substring(0, num2 - 1) drops that underscore. For "a_b_c_d" the loop
            // stops at index 5 with num2 = 6, giving "a_b_c". With fewer than three underscores
            // num2 ends at the full length and the last character is cut off instead.
            foreach (char ch in objectName) {
                ++num2;
                if ((int) ch == 95) {
                    ++num1;
                    if (num1 == 3)
                        break;
                }
            }
            return objectName.Substring(0, num2 - 1);
        }

        public Enum GetPermissions(string databaseObject) {
            // Indexes the cached permissions directly, so an unknown object name is handled by the
            // indexer itself.
            return (Enum) ServerDataCacheManager.GetCache((IServerConnector) this).Permissions[databaseObject];
        }

        /// <summary>
        /// found reports whether the text exists in the global texts cache for that language.
        /// </summary>
        public string GetText(string languageGuid, string name, out bool found) {
            return ServerDataCacheManager.GetCache((IServerConnector) this).GlobalTexts.GetText(languageGuid, name, out found);
        }

        public string GetText(string languageGuid, string name) {
            bool found;
            return this.GetText(languageGuid, name, out found);
        }

        /// <summary>
        /// Returns null when no cached user has that GUID. The GUID comparison is exact and
        /// case-sensitive.
        /// </summary>
        public IBitmapImage GetUserImage(string userGuid) {
            User user = ServerDataCacheManager.GetCache((IServerConnector) this).Users.Find(item => item.GUID == userGuid);
            if (user == null)
                return null;
            return user.Image;
        }

        /// <summary>
        /// Sends a single relate command with four fields and then checks the response for a
        /// generic error. Nothing is returned on success.
        /// </summary>
        public async Task InboxObjectRelateTo(
          string inboxGuid,
          string toDatabaseObject,
          string toRecordGuid,
          string toRecordGuidField) {
            DataViewBatch dataViewBatch1 = new DataViewBatch();
            dataViewBatch1.ListExecuteCommands.Add(new DataViewExecuteCommand(DataViewExecuteCommand.ExecuteCommandNames.cmdInboxObjectRelateTo, dataViewBatch1.GetNextCommandGuid(), new DataViewBatchField[4]
            {
        new DataViewBatchField(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4252), (JToken) toDatabaseObject, DataView.FieldActions.ldfDefault),
        new DataViewBatchField(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4289), (JToken) toRecordGuid, DataView.FieldActions.ldfDefault),
        new DataViewBatchField(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4310), (JToken) toRecordGuidField, DataView.FieldActions.ldfDefault),
        new DataViewBatchField(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4330), (JToken) inboxGuid, DataView.FieldActions.ldfDefault)
            }
            ));
            DataViewBatch dataViewBatch2 = dataViewBatch1;
            bool flag1 = false;
            bool flag2 = false;
            DataViewResponse dataViewResponse = await this.Call(dataViewBatch2, flag1, flag2);
            this.CheckGenericError(dataViewResponse);
        }

        public bool IsAdmin {
            get {
                return ServerDataCacheManager.GetCache((IServerConnector) this).IsAdmin;
            }
        }

        /// <summary>
        /// The result is taken from the cache synchronously and wrapped in a completed task.
        /// </summary>
        public System.Threading.Tasks.Task<bool> IsAdminAsync {
            get {
                return Task.FromResult<bool>(ServerDataCacheManager.GetCache((IServerConnector) this).IsAdmin);
            }
        }

        public int? PasswordExpirationInDays {
            get {
                return IXkAzCToMl;
            }
            private set {
                IXkAzCToMl = value;
            }
        }

        public bool IsLoggedIn {
            get {
                return G8j8STSsMA;
            }
            private set {
                G8j8STSsMA = value;
            }
        }

        public bool IsFieldDefaultSettingsField(string fieldName) {
            if (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9526))
                return true;
            return fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9560) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9596) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9646);
        }

        /// <summary>
        /// Null or empty names are never default fields. The last check also accepts any name that
        /// starts with one of the exact names tested above.
        /// </summary>
        public bool IsDefaultField(string fieldName) {
            if (string.IsNullOrEmpty(fieldName))
                return false;
            if (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9292) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9316) || (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9340) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9364)) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9388))
                return true;
            if (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9418) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9468))
                return true;
            return fieldName.StartsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9388));
        }

        /// <summary>
        /// Always false while offline; otherwise the user is a superuser if any returned row passes
        /// IsSuperuserRow.
        /// </summary>
        public bool IsSuperuser() {
            if (this.IsOffline)
                return false;
            return System.Linq.Enumerable.Any<IDataRow>(this.bxPAeT8shB(), IsSuperuserRow);
        }
    }
}
