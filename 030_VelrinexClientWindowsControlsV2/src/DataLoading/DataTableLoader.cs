/*
 * Builds a server-connected data table from a grid view model's settings and opens it. It takes
 * the object name, fields, filter, row limit and ordering from the view model, adds any filter
 * field missing from the field list, then opens the table.
 */
namespace DataLoading
{
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.ControlsV2.Grid.ViewModel;
    using Velrinex.Database;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    internal class DataTableLoader
    {
        public async static Task<ServerConnectorDataTable> LoadDataTableAsync(DbGridListViewModel viewModel, IServerConnector connector)
        {
            // With no connector or object name there is nothing to query, so the caller gets null.
            if (connector == null || viewModel.DatabaseObjectName == null)
            {
                return null;
            }

            string tableName = viewModel.DatabaseObjectName;

            //Fields
            cFieldNames _selectedFields = viewModel.FieldNames ?? new cFieldNames();

            //Filter
            cFilter filter = viewModel.Filter;

            Int32 limit = viewModel.MaxRecords;

            //OrderBy
            cOrderBy orderby = viewModel.OrderBy;

            // For example, fields {A} with a filter over A and B gain B once.
            IEnumerable<string> fields = filter.GetFields().Where(fieldName => !_selectedFields.Contains(fieldName));
            foreach (string field in fields)
            {
                _selectedFields.Add(field);
            }

            ServerConnectorDataTable table = new ServerConnectorDataTable(connector, tableName, _selectedFields) { MaxRecords = limit };

            // The open is awaited, so the table is returned already opened.
            await table.Open(
                filter, //filter
                orderby, //Ordering
                null); //record the data is read from

            return table;
        }
    }
}
