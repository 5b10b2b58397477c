/*
 * Loads saved filter or grid setting objects for a named database object through a server
 * connector. Both shorthand methods pass the shared Connector, a fixed type name and a setting
 * type to the general loader. The loader builds a data-set method, runs it on the connector, then
 * returns that method's Result.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        #region Methods

        public async static Task<IEnumerable<SettingObjectModel>> LoadFilterSettingsFromDatabase(string databaseObjectName, bool force = false)
        {
            // ignoreFieldValue is passed as false here, so the shorthand methods never skip field
            // values.
            return await LoadSettingsFromDatabase(Connector, databaseObjectName, "TBL_gefilterte_Felder", SettingType.FILTERS, force, false);
        }

        public async static Task<IEnumerable<SettingObjectModel>> LoadGridSettingsFromDatabase(string databaseObjectName, bool force = false)
        {
            return await LoadSettingsFromDatabase(Connector, databaseObjectName, "TBL_Gridspalten", SettingType.GRID, force, false);
        }

        public async static Task<IEnumerable<SettingObjectModel>> LoadSettingsFromDatabase(IServerConnector connector, string databaseObjectName, string? typeName, SettingType type, bool force, bool ignoreFieldValue = false)
        {
            // Only builds the data-set method; nothing is read until the connector executes it.
            OpenDataSetMethodWithResult<IEnumerable<SettingObjectModel>> openDataSetMethod = await OpenLoadSettingObjectsDataSet(type, connector, force, ignoreFieldValue, typeName, databaseObjectName);
            await connector.ExecuteAsync(openDataSetMethod);

            // Result is read only after ExecuteAsync has been awaited, so it reflects the executed
            // query.
            return openDataSetMethod.Result;
        }

        #endregion
    }
}
