/*
 * Builds a server query from a list tile's selected fields, runs it and returns the resulting
 * table as the tile's data object. GetDataObject takes the connector from the application-wide
 * properties and passes it with the current filter to GetData. GetData turns each field's axis,
 * aggregation and sort settings into field-name, aggregate and order lists, then opens a
 * ServerConnectorDataTable with them. It reports the row count through UpdateRecordCount before
 * returning the table, and returns null when nothing can be queried.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public partial class ListViewModel : RefreshableTileViewModel
    {
        private async Task<ServerConnectorDataTable> GetData(IServerConnector connector, FinalFilterWithVariablesModel filter)
        {
            if (this.TileModel == null)
                return null;

            // Continues only when there are selected fields, a data source and a connector, and at
            // least one field has both an aggregation object and non-blank Field text.
            if(this.TileModel.SelectedDatabaseFields == null || !this.TileModel.SelectedDatabaseFields.Any() || this.TileModel.DataSource == null || connector == null || this.TileModel.SelectedDatabaseFields.All(f => f.Aggregation == null || String.IsNullOrWhiteSpace(f.Field)))
                return null;

            string tableName = this.TileModel.DataSource.Name;
            int maxRows = this.TileModel.MaxRecords;

            cFieldNames fieldNames = new cFieldNames();
            cAggregateFields aggregateFields = new cAggregateFields();
            cOrderBy orderBy = new cOrderBy();

            foreach (TileFieldModel tileField in this.TileModel.SelectedDatabaseFields)
            {
                bool isValueField = tileField.ChartAxis != null && tileField.ChartAxis.Type == ChartAxis.VALUE_DATA_MEMBER;
                bool isAggregated = tileField.Aggregation != null && tileField.Aggregation.Type != Enumerables.Aggregation.NON;
                bool isOrdered = tileField.OrderBy != null && tileField.OrderBy.Type != OrderBy.NON;

                // A field is requested only if it is a value-axis field, aggregated or sorted; a
                // field sorted ASC with no aggregation is fetched and sorted but not aggregated.
                if (isValueField || isAggregated || isOrdered)
                {
                    fieldNames.Add(tileField.FieldName);
                }

                if (isAggregated)
                {
                    Aggregation type = tileField.Aggregation.Type;

                    // Only SUM, AVG and COUNT become server aggregates; any other non-NON type
                    // still adds the field name above but no aggregate.
                    if (type == Enumerables.Aggregation.SUM)
                    {
                        aggregateFields.Add(tileField.FieldName, eFieldAggregate.SUM);
                    }
                    else if (type == Enumerables.Aggregation.AVG)
                    {
                        aggregateFields.Add(tileField.FieldName, eFieldAggregate.AVG);
                    }
                    else if (type == Enumerables.Aggregation.COUNT)
                    {
                        aggregateFields.Add(tileField.FieldName, eFieldAggregate.COUNT);
                    }
                }

                if (isOrdered)
                {
                    // True marks ascending, and sort entries follow the order of the selected
                    // fields; other order types add no sort entry.
                    if (tileField.OrderBy.Type == OrderBy.ASC)
                        orderBy.OrderByFields.Add(new cOrderByField(tileField.FieldName, true));
                    else if (tileField.OrderBy.Type == OrderBy.DESC)
                        orderBy.OrderByFields.Add(new cOrderByField(tileField.FieldName, false));
                }
            }

            ServerConnectorDataTable data = new ServerConnectorDataTable(connector, tableName, fieldNames);
            // The row limit is set before Open so it is on the table when the query runs.
            data.MaxRecords = maxRows;
            await data.Open(filter.Filter, aggregateFields, orderBy, null);

            this.UpdateRecordCount(data.RowCount);

            return data;
        }

        public async override Task<object> GetDataObject()
        {
            // If the "connector" property is missing or not an IServerConnector, the cast yields
            // null and GetData returns null.
            ServerConnectorDataTable data = await this.GetData(Application.Current.Properties["connector"] as IServerConnector, this.CurrentFilterWithVariables);

            return data;
        }
    }
}
