/*
 * Loads a saved grid configuration for a database object and list design, caching results per
 * connector under a "Configuration" dictionary group keyed by object name and then design name. On
 * a cache miss it queries cuc_Formulare by object GUID, form type and description, maps a single
 * matching row into a SettingObjectModel, and hands the result, null included, to the cache. A
 * second helper runs one server method and returns the filter it produces.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        public static async Task<cFilter> GetKompetenzSimsFilterAsync(IServerConnector connector, string selectedDatabaseObjectName, string filterName)
        {
            OpenDataSetMethodWithResult<cFilter> openDataSetMethod = new OpenDataSetMethodWithResult<cFilter>(connector, selectedDatabaseObjectName, filterName);
            // The method object holds its own result, so Result is only meaningful after
            // ExecuteAsync has completed.
            await connector.ExecuteAsync(new IServerMethod[] { openDataSetMethod });
            return openDataSetMethod.Result;
        }

        public static async Task<SettingObjectModel> ReadConfigurationAsync(IServerConnector connector, string selectedDatabaseObjectName, string selectedListDesignName, bool useFormularV2)
        {
            SettingObjectModel settingObjectModel = null;

            ConcurrentDictionary<string, SettingObjectModel> dictionaryGroup = connector.GetDictionaryGroup<string, string, SettingObjectModel>("Configuration", selectedDatabaseObjectName);
            // A missing group and a group without this design name are both treated as a miss and
            // trigger the query.
            if (dictionaryGroup == null || !dictionaryGroup.ContainsKey(selectedListDesignName))
            {
                cFieldNames fieldNames = new cFieldNames
                {
                    "Name",
                    "Beschreibung",
                    "Typ",
                    "Jsonwert"
                };

                ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, "cuc_Formulare", fieldNames);
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("DatabaseObjectField", eFieldComparison.Equal, connector.GetDatabaseObjectGUID(selectedDatabaseObjectName)));
                // The flag chooses which form type the row must have, so both kinds of form can
                // share a description without clashing.
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Typ", eFieldComparison.Equal, useFormularV2 ? "Hauptformular" : "CompFMFrmNetz"));
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "Beschreibung", eFieldComparison.Equal, selectedListDesignName));
                await dataTable.Open(filter);
                // Zero or several matching rows give null rather than picking one arbitrarily.
                if (dataTable.Table.Rows.Count == 1)
                {
                    IDataRow row = dataTable.Table.Rows[0];
                    SettingObjectModel todoistObject = new SettingObjectModel();
                    todoistObject.Name = (string)row["Name"];
                    todoistObject.Description = (string)row["Beschreibung"];
                    // Beschreibung was filtered to equal selectedListDesignName, so this name
                    // matches the cache key.
                    todoistObject.SettingObjectName = (string)row["Beschreibung"];
                    todoistObject.JsonValueString = (string)row["Jsonwert"];
                    todoistObject.SettingObjectType = SettingType.GRID;

                    settingObjectModel = todoistObject;
                }
                else
                {
                    settingObjectModel = null;
                }

                // Insert new SettingObjectMode or update existing one
                connector.InsertOrUpdateToDictionaryGroup("Configuration", selectedDatabaseObjectName, selectedListDesignName, settingObjectModel);
            }
            else
            {
                // A hit returns the cached entry without any server query.
                settingObjectModel = dictionaryGroup[selectedListDesignName];
            }

            return settingObjectModel;
        }
    }
}
