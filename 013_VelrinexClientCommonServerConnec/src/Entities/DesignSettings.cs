/*
 * Caches per-object design settings in memory and builds the server calls that fetch them. Each
 * object name maps to one DatabaseObject, and TryGet and Set reach one of its properties through a
 * selector delegate. GetInitializeMethods lists fetch calls for a fixed set of objects plus every
 * child object the server reports under clRegDB. Clear empties the cache so that later reads miss.
 * One lock serializes reads, writes and clearing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector.Entities
{
    public class DesignSettings
    {
        #region Private Fields
        /// <summary>
        /// Holds one DatabaseObject per object name, which Set creates the first time that name is
        /// written.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<string, DatabaseObject> dict = new System.Collections.Concurrent.ConcurrentDictionary<string, DatabaseObject>();
        /// <summary>
        /// This lock is static, so all DesignSettings instances share it even though each instance
        /// has its own dictionary.
        /// </summary>
        private static readonly object locker = new object();
        #endregion


        /// <summary>
        /// A new list is built on every access, so a caller that changes the returned list does not
        /// affect later callers.
        /// </summary>
        public static List<string> PreloadedDataObjects
        {
            get
            {
                return new List<string>{
                    nameof(clRegDB),
                    nameof(clCustomer),
                    nameof(clCustomerConfig),
                    nameof(clPlugIn),
                    nameof(clDatabaseTableType)
                };
            }
        }

        #region Public Methods

        /// <summary>
        /// The selector chooses which property of the cached object to read. A property counts as
        /// set only when its Modified stamp differs from DateTime.MinValue. A missing entry and an
        /// unstamped property both return false, with value set to default(T).
        /// </summary>
        public bool TryGet<T>(string objectName, Func<DatabaseObject, DatabaseObjectProperty<T>> action, out T value)
        {
            lock (locker)
            {
                if (dict.TryGetValue(objectName, out var design))
                {
                    var property = action(design);
                    if (property.Modified != DateTime.MinValue)
                    {
                        value = property.Value;
                        return true;
                    }
                }
                value = default;
                return false;
            }
        }

        /// <summary>
        /// For an unknown name, an empty DatabaseObject is created and stored before the selected
        /// property's Value is assigned.
        /// </summary>
        public void Set<T>(string objectName, Func<DatabaseObject, DatabaseObjectProperty<T>> prop, T value)
        {
            lock (locker)
            {
                if (!dict.TryGetValue(objectName, out var design))
                {
                    design = new DatabaseObject();
                    dict[objectName] = design;
                }
                prop(design).Value = value;
            }
        }

        /// <summary>
        /// Alle Spalteneinstellungen löschen, damit diese aktuell geholt werden, z.B. wenn eine Spalten ergänzt wird
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                dict.Clear();
            }
        }

        /// <summary>
        /// Builds the fetch calls but does not run them. The fixed names come first, then the names
        /// returned for clRegDB, and each name adds three calls. For example, the five fixed names
        /// plus two children give 21 calls.
        /// </summary>
        public async Task<List<IServerMethod>> GetInitializeMethods(IServerConnector connector)
        {
            var methods = new List<IServerMethod>();
            foreach (var tableName in PreloadedDataObjects)
            {
                methods.AddRange(GetDBObjSettings(connector, tableName));
            }
            var result = await connector.GetObjectChildDatabaseObjects("clRegDB");
            foreach (var partialTable in result)
            {
                methods.AddRange(GetDBObjSettings(connector, partialTable.Value.DatabaseObjectName));
            }
            return methods;
        }



        /// <summary>
        /// Returns one request for each of the three settings properties of the named object,
        /// passing both boolean flags as true.
        /// </summary>
        private List<IServerMethod> GetDBObjSettings(IServerConnector e, string f)
        {
            return new List<IServerMethod>
            {
                GetDatabaseObjectDesignSettingMethod.Create(e, f, nameof(DatabaseObject.ObjectSettings), true, true),
                GetDatabaseObjectDesignSettingMethod.Create(e, f, nameof(DatabaseObject.ColumnLabels), true, true),
                GetDatabaseObjectDesignSettingMethod.Create(e, f, nameof(DatabaseObject.ColumnSettings), true, true)
            };
        }

        #endregion
    }


}
