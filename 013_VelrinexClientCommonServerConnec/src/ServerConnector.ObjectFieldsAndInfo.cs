/*
 * Serves per-object field lists and server-object info from a lazily filled store. Each lookup
 * first checks GetObjectFieldsAndChildsInList; only on a miss does it await
 * SetDatabaseObjectFieldsAndChilds and then check again. GetObjectFields hands out copies of each
 * field, while GetObjectFieldsWithoutCopy returns the stored collection itself. The info methods
 * call the field loaders only so that the objects get loaded, then read their entries from the
 * cache that ServerDataCacheManager keeps for this connector.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>
        /// Returns a copy of the fields of one single object as a SafeDictionary of <code>cField</code>
        /// </summary>
        /// <param name="databaseObjectName">The name of the object that should be returned.</param>
        public async Task<cFields> GetObjectFields(string databaseObjectName, bool onlyRemote = false)
        {
            // Stays empty when the object can't be found even after loading, so callers get an
            // empty collection rather than null.
            var result = new cFields();

            CObjectFields objectFieldsAndChilds = this.GetObjectFieldsAndChildsInList(databaseObjectName);

            if (objectFieldsAndChilds is null)
            {
                await SetDatabaseObjectFieldsAndChilds(databaseObjectName);

                objectFieldsAndChilds = this.GetObjectFieldsAndChildsInList(databaseObjectName);
            }

            if (objectFieldsAndChilds != null)
            {
                foreach (var objectField in objectFieldsAndChilds.ObjectFields)
                {
                    // Each value is copied so that edits by the caller don't reach the stored
                    // fields that later lookups share.
                    result.Add(objectField.Key, objectField.Value.Copy());
                }
            }

            return result;
        }

        public async Task<cFields> GetObjectFieldsWithoutCopy(string databaseObjectName)
        {
            CObjectFields objectFieldsAndChilds = this.GetObjectFieldsAndChildsInList(databaseObjectName);

            if (objectFieldsAndChilds is null)
            {
                await SetDatabaseObjectFieldsAndChilds(databaseObjectName);

                objectFieldsAndChilds = this.GetObjectFieldsAndChildsInList(databaseObjectName);
            }

            if (objectFieldsAndChilds is null)
                return null;

            // This is the stored instance itself, so any change the caller makes is seen by every
            // later lookup of this object.
            return objectFieldsAndChilds.ObjectFields;
        }

        public async Task<IServerObject> GetObjectInfo(string objectName)
        {
            // The result is discarded; the call only ensures the object is loaded before the cache
            // is read.
            await this.GetObjectFieldsWithoutCopy(objectName);

            return ServerDataCacheManager.GetCache(this).ServerObjects.Item(objectName);
        }

        public async Task<IEnumerable<IServerObject>> GetObjectsInfoAsync(IEnumerable<string> objectNames)
        {
            // The names are materialized once because they are used both by the batch load and by
            // Contains for each cached object.
            var objectNameList = objectNames as IList<string> ?? objectNames.ToList();

            await this.SetDatabaseObjectFieldsAndChildsNotInList(objectNameList);

            return ServerDataCacheManager.GetCache(this).ServerObjects.Where(p => objectNameList.Contains(p.Name));
        }
    }
}
