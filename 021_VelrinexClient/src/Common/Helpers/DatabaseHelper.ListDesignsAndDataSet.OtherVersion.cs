/*
 * Reads list designs, grouped database objects and data sets through the server connection layer.
 * List designs come from a table opened directly, group infos pair exported group names with a
 * per-group object lookup, and data sets come from a server method run on the connector.
 */
using Velrinex.Client.Common.DataLayer;
#pragma warning disable CS0436
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        public static async Task<IEnumerable<Tuple<string, string>>> GetListDesignsAsync(IServerConnector connector, string selectedDatabaseObjectName)
        {
            // Only the GUID and name columns are requested, and the projection below reads just
            // these two.
            var fieldNames = new cFieldNames() { "ListDesignGuid", "LblListDesignName" };
            var dataTable = new ServerConnectorDataTable(eServerConnectionDataTables.ListDesignTable, cTables.MdListdesign, fieldNames);
            try
            {
                // Sortierung
                var orderBy = new cOrderBy();
                orderBy.OrderByFields.Add(new cOrderByField(cMdListDesigns.LblListDesignName, true));
                await dataTable.Open(null, orderBy, null);
            }
            catch (Exception ex)
            {
                // The exception is only logged, so the method still returns a projection of
                // dataTable.Rows instead of failing.
                FileLogger.Debug(DatabaseType, ex, nameof(GetListDesignsAsync));
            }

            // Each tuple is (name, GUID), name first; Select is deferred, so rows are read when
            // the caller enumerates.
            return dataTable.Rows.Select(p => new Tuple<string, string>(p.GetString(cMdListDesigns.LblListDesignName), p.GetString(cMdListDesigns.ListDesignGuid)));
        }

        public static async Task<IEnumerable<KeyValuePair<string, List<DatabaseObjectWithGroupModel>>>> GetDatabaseObjectWithGroupInfosAsync(IServerConnector connector, bool groupItemsOrdered = true, bool emptyGroupsAllowed = true)
        {
            var groupNames = await FrameworkHelper.ExportDatabaseObjectGroupNamesAsync().ConfigureAwait(false);

            // The query is deferred, so GetDatabaseObjectsOfGroup runs once per non-empty group
            // name on every enumeration; with emptyGroupsAllowed false, a group with zero objects
            // is dropped, otherwise it stays with an empty list.
            return groupNames
                .Where(p => !string.IsNullOrEmpty(p))
                .Select(groupName => new KeyValuePair<string, List<DatabaseObjectWithGroupModel>>(groupName, GetDatabaseObjectsOfGroup(connector, groupName, groupItemsOrdered)))
                .Where(p => emptyGroupsAllowed || p.Value.Count > 0);
        }

        public static async Task<SettingObjectModel> GetDataSetAsync(IServerConnector connector, string selectedDatabaseObjectName, string selectedListDesignGuid)
        {
            var s = new OpenDataSetMethodWithResult<SettingObjectModel>(connector, selectedDatabaseObjectName, selectedListDesignGuid);
            await connector.ExecuteAsync(new IServerMethod[] { s });
            // Result is read only after ExecuteAsync has finished running the method on the
            // connector.
            return s.Result;
        }
    }
}
