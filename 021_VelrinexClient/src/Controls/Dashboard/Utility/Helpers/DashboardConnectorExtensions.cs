using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    /// <summary>
    /// What the dashboard reads through the server connector: rows of an object, the result of
    /// an SQL text, and for a tile's database object its list designs and filters and the filter
    /// clean-ups run before a query. A list design or a filter is one of the object's design
    /// settings, stored under the design's guid or name; its value is the JSON text.
    /// </summary>
    public static class DashboardConnectorExtensions
    {
        /// <summary>
        /// The rows of the object with the given fields that pass the filter.
        /// </summary>
        public static async Task<IDataRowCollection> SelectData(this IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter)
        {
            var table = new ServerConnectorDataTable(connector, objectName, fieldNames);
            await table.Open(filter);
            return table.Rows;
        }

        /// <summary>
        /// The records of the object with the given fields that pass the filter.
        /// </summary>
        public static async Task<ServerConnectorDataTable> GetDataTableAsync(this IServerConnector connector, string objectName, IEnumerable<string> fieldNames, cFilter filter)
        {
            var names = new cFieldNames();
            foreach (var fieldName in fieldNames)
                names.Add(fieldName);

            var table = new ServerConnectorDataTable(connector, objectName, names);
            await table.Open(filter);
            return table;
        }

        /// <summary>
        /// The rows the SQL text returns.
        /// </summary>
        public static async Task<ServerConnectorDataTable> GetDataTableAsync(this IServerConnector connector, string sqlText)
        {
            var table = new ServerConnectorDataTable(connector);
            await table.OpenSQL(sqlText);
            return table;
        }

        /// <summary>
        /// The values a record window of the table starts with: docNr is the window's caption,
        /// the table's caption as the connector knows it. The connector holds no start script,
        /// district segment or logo for a table, so those keep the values passed in.
        /// </summary>
        public static void LoadStartupData(this IServerConnector connector, string tableName, ref string docNr, ref string startup, ref string kreisSegment, ref string logoName)
        {
            docNr = connector.GetDatabaseObjectCaptionSingular(tableName) ?? docNr;
        }

        /// <summary>
        /// The list design of the database object stored under the guid; null when none is stored.
        /// </summary>
        public static async Task<SettingObjectModel> GetListDesignAsync(this IServerConnector connector, string databaseObjectName, string listDesignGuid)
        {
            if (string.IsNullOrEmpty(listDesignGuid))
                return null;

            var setting = await connector.GetDatabaseObjectDesignSetting(databaseObjectName, true, true, listDesignGuid);
            if (string.IsNullOrEmpty(setting?.Value))
                return null;

            return new SettingObjectModel { GUID = listDesignGuid, Name = setting.reportName, Type = SettingType.GRID, Value = setting.Value };
        }

        /// <summary>
        /// The list design of the database object stored under the name; null when none is stored.
        /// With forUser the user's own design is read, otherwise the one of the application type.
        /// </summary>
        public static async Task<SettingObjectModel> GetListDesignByNameAsync(this IServerConnector connector, string databaseObjectName, string listDesignName, bool forUser)
        {
            if (string.IsNullOrEmpty(listDesignName))
                return null;

            var setting = await connector.GetDatabaseObjectDesignSetting(databaseObjectName, true, forUser, listDesignName);
            if (string.IsNullOrEmpty(setting?.Value))
                return null;

            return new SettingObjectModel { Name = listDesignName, Type = SettingType.GRID, Value = setting.Value };
        }

        /// <summary>
        /// The saved filter of the database object stored under the name; null when none is stored.
        /// </summary>
        public static async Task<cFilter> GetFilterAsync(this IServerConnector connector, string databaseObjectName, string filterName)
        {
            var setting = await connector.GetDatabaseObjectDesignSetting(databaseObjectName, true, true, filterName);
            if (string.IsNullOrEmpty(setting?.Value))
                return null;

            return new SettingObjectModelValue { ValueString = setting.Value }.Filter;
        }

        /// <summary>
        /// Readies a filter for a query on the database object: comparisons on a field the object
        /// does not know are left out, nested filters included. A null filter is returned as is.
        /// </summary>
        public static async Task<cFilter> PrepareFilterAsync(this IServerConnector connector, cFilter filter, string databaseObjectName)
        {
            if (filter == null)
                return filter;

            foreach (var comparison in filter.Comparisons.ToList())
            {
                if (comparison.Filter != null)
                {
                    await connector.PrepareFilterAsync(comparison.Filter, databaseObjectName);
                    continue;
                }

                if (!string.IsNullOrEmpty(comparison.FieldName) && !await connector.ExistsFieldInDatabaseObject(databaseObjectName, comparison.FieldName))
                    filter.Comparisons.Remove(comparison);
            }
            return filter;
        }

        /// <summary>
        /// Drops the comparisons that constrain nothing: no field and a nested filter that is
        /// missing or empty (after its own clean-up). Returns the same filter.
        /// </summary>
        public static cFilter Optimize(this cFilter filter)
        {
            if (filter == null)
                return null;

            filter.Comparisons.RemoveAll(c =>
            {
                c.Filter?.Optimize();
                return string.IsNullOrEmpty(c.FieldName) && (c.Filter == null || c.Filter.Comparisons.Count == 0);
            });
            return filter;
        }

        /// <summary>
        /// A conjunction joins a comparison to the one before it, so the first comparison of a
        /// filter and of each nested filter gets none. Returns the same filter.
        /// </summary>
        public static cFilter Normalize(this cFilter filter)
        {
            if (filter == null || filter.Comparisons.Count == 0)
                return filter;

            filter.Comparisons[0].Conjunction = eFieldConjunction.NONE;
            foreach (var comparison in filter.Comparisons.Where(c => c.Filter != null))
                comparison.Filter.Normalize();
            return filter;
        }
    }
}
