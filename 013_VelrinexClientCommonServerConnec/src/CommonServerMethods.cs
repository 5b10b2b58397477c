/*
 * Resolves which saved setting is active for the current user, database object and data type, and
 * builds the method that loads field lists into a per-connector cache. The active-setting lookup
 * runs in two steps: a reference query on APPSETTINGS returns a GUID, and a second APPSETTINGS
 * query turns that GUID into a setting name. The results are a user-design setting, a valid
 * reference, or an invalid-reference fallback. Any exception is logged and yields that fallback
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Database.ExtensionMethods;

namespace Velrinex.Client.Common.ServerConnector
{
    public abstract class CommonServerMethods
    {
        /// <summary>
        /// Executes the reference query built below, then passes its result table to the overload
        /// that resolves the GUID into a named setting.
        /// </summary>
        public static async Task<IActiveSetting> GetActiveSettingName(IServerConnector connector, string objectName, string typeName)
        {
            try
            {
                OpenDataSetMethodWithResult<TableData> method = GetActiveSettingReferenceMethod(connector, objectName, typeName);
                await connector.ExecuteAsync(method);
                return await GetActiveSettingName(connector, method.Result);
            }
            catch (Exception e)
            {
                // An exception from the query or from the resolution is logged here, and control
                // falls through to the invalid-reference fallback.
                Log.Error(connector, e, ClientResources.colMissingValue);
            }
            return CreateErrorSetting();
        }

        public static GetObjectFieldsMethod GetLoadFieldsMethod(IServerConnector connector, List<string> tables)
        {
            // Only tables not yet present in the connector's ObjectFields cache are requested, so
            // if every table is cached the method gets an empty list.
            return new GetObjectFieldsMethod(tables.Where(dt => !ServerDataCacheManager.GetCache(connector).ObjectFields.ContainsKey(dt)).ToList())
            {
                // The cache is fetched again inside the callback, so the loaded field lists go
                // into whatever cache the manager returns for this connector at that point.
                AfterAction = objectFields =>
                {
                    ServerDataCache cache = ServerDataCacheManager.GetCache(connector);
                    foreach (var f in objectFields)
                    {
                        // TryAdd keeps an existing entry for the same object name, but the
                        // ServerObjects entry below is added in either case.
                        cache.ObjectFields.TryAdd(f.ObjectName, f);
                        cache.ServerObjects.Add(new CServerObject()
                        {
                            Name = f.ObjectName, 
                            IsDocumentObject = f.ObjectFields.IsDocumentItem()
                        });
                    }
                }
            };
        }

        public static async Task<IActiveSetting> GetActiveSettingName(IServerConnector connector, TableData referenceSettingTable)
        {
            try
            {
                // An empty reference table skips both branches and returns the invalid-reference
                // fallback.
                if (referenceSettingTable.Table.Rows.Count > 0)
                {
                    // An empty GUID on the reference row means the user's own design is active, so
                    // no name lookup is done.
                    if (referenceSettingTable.Fields["GUID"].ValueString == string.Empty)
                    {
                        return new ServerConnector.ActiveSetting()
                        {
                            Name = ClientResources.Global__userDesign,
                            Type = EnumActiveSettingTypeBase.User
                        };
                    }

                    cFieldNames fields = new cFieldNames() { "NAME" };
                    cFilter filter = new cFilter();
                    filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, referenceSettingTable.Fields["GUID"].Value));

                    ServerConnectorDataTable dt = new ServerConnectorDataTable(connector, "APPSETTINGS", fields);
                    await dt.Open(filter);

                    // If no APPSETTINGS row has the referenced GUID, the method falls through and
                    // reports the reference as invalid.
                    if (dt.RowCount > 0)
                    {
                        return new ServerConnector.ActiveSetting()
                        {
                            Name = dt.Fields["NAME"].ValueString, 
                            Type = EnumActiveSettingTypeBase.Reference_Valid
                        };
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(connector, e, ClientResources.colMissingValue);
            }
            return CreateErrorSetting();
        }

        /// <summary>
        /// The fallback reuses the user-design name but carries the Reference_InValid type, so
        /// callers can tell it apart from a real user design.
        /// </summary>
        private static IActiveSetting CreateErrorSetting()
        {
            return new ServerConnector.ActiveSetting()
            {
                Name = ClientResources.Global__userDesign, 
                Type = EnumActiveSettingTypeBase.Reference_InValid
            };
        }

        /// <summary>
        /// Only builds the query, which matches on object GUID, data type and active user. The
        /// caller must execute it before reading Result.
        /// </summary>
        public static OpenDataSetMethodWithResult<TableData> GetActiveSettingReferenceMethod(IServerConnector connector, string objectName, string typeName)
        {
            IActiveUserInfo activeUser = connector.GetActiveUserData();

            cFieldNames fields = new cFieldNames() { "GUID" };
            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("TABLENAME", eFieldComparison.Equal, connector.GetDatabaseObjectGUID(objectName)));
            filter.Comparisons.Add(new cFilterComparison("DATATYPE", eFieldComparison.Equal, typeName));
            filter.Comparisons.Add(new cFilterComparison("USERGUID", eFieldComparison.Equal, activeUser.GUID));
            filter.Comparisons.Add(new cFilterComparison("DATE", eFieldComparison.Equal, "1"));

            return OpenDataSetMethod.CreateWithTableResult("APPSETTINGS", connector.SessionGUID, fields, filter, null);
        }
    }
}
