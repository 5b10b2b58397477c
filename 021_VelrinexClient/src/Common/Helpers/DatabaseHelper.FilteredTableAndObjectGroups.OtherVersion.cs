/*
 * Builds server-backed data for the client: a default-value converter for a dashboard variable, a
 * data table loaded for a grid view model's functionality, and object group guids or names.
 * CreateFilteredTable merges field exclusions, configures the table, then loads it.
 */
namespace Velrinex.Client.Common.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Grid;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Common.Utils.Helpers;
    using Velrinex.Client.Controls.Dashboard.Converters;
    using Velrinex.Client.Controls.Dashboard.Models;
    using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
    using Velrinex.Database;
    using Velrinex.Types;

    public abstract partial class DatabaseHelper
    {
        /// <summary>
        /// Returns default values for global variables, which are not a "group-by" value
        /// </summary>
        public static async Task<DashboardVariableToDefaultValueConverter>
            GetGlobalVariableDefaultValueConverter(IServerConnector connector,
                DashboardVariableModel globalValue,
                string fieldName)
        {
            // Variables that are not group-by get a converter at once, even when the connector is
            // null. The null check below is reached only by group-by variables that are not
            // selectable dropdowns.
            if (globalValue.Type != Types.eFieldType.GroupBy)
                return new DashboardVariableToDefaultValueConverter(connector);

            if (globalValue is SelectableDashboardVariableWithValueModel singleDropDown)
            {
                // The field lookup for the dropdown's functionality is awaited before the
                // converter is created.
                await connector.GetField(singleDropDown.FunctionalityName, fieldName, null);
                return new DashboardVariableToDefaultValueConverter(connector);
            }

            if (connector == null)
                return null;

            return new DashboardVariableToDefaultValueConverter(connector);
        }
        
        public static async Task<ServerConnectorDataTable> CreateFilteredTable(GridViewModel viewModel)
        {
            IServerConnector connector = GetConnector();

            if (connector == null)
                return null;

            // With no functionality name there is nothing to load, so null is returned, as for a
            // missing connector.
            if (string.IsNullOrEmpty(viewModel.Functionality.Name))
                return null;

            var functionalityName = viewModel.Functionality.Name;
            var excludedFields = viewModel.ExcludedFields;
            var filter = viewModel.PermissionFilter;
            var rowCount = viewModel.RowCount;
            var sortOrder = viewModel.Sortorder;

            // Permission-filter exclusions are appended only if absent. For excluded ["A"] and
            // filter ["A","B"], the list becomes ["A","B"], and then "Password" is added, giving
            // ["A","B","Password"].
            filter.ExcludedFields.Where(t => !excludedFields.Contains(t)).ForEach(excludedFields.Add);

            if (!excludedFields.Contains("Password"))
                excludedFields.Add("Password");

            // Row count, cloned sort order and general filter are set on the table before
            // LoadData, which also receives the same filter and sort order.
            var serverFieldData = new ServerConnectorDataTable(connector, functionalityName, excludedFields);
            serverFieldData.RowCount = rowCount;
            serverFieldData.CloneSortOrders(sortOrder);
            serverFieldData.GeneralFilter = filter;

            await serverFieldData.LoadData(filter, sortOrder, null);

            return serverFieldData;
        }

        public static async Task<IEnumerable<string>> GetObjectGroupGuids()
        {
            var groups = await GetObjectGroups();
            // Item1 of each object group tuple is taken as its guid. The projection is lazy over
            // the awaited groups.
            return groups.Select(t => t.Item1);
        }

        public static async Task<IEnumerable<string>> GetObjectGroupNames()
        {
            var groups = await GetObjectGroups();
            // Item2 of each tuple supplies the group name.
            return groups.Select(t => t.Item2);
        }
    }
}
