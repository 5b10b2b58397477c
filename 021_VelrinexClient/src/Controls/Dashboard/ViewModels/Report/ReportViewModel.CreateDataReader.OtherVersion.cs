/*
 * Builds a server data table for the report from its field definitions. Each field's value-axis
 * role, aggregation and sort order decide which columns are requested, how they are aggregated and
 * how rows are ordered. These lists go with the filter to a ServerConnectorDataTable, which is
 * returned. Null is returned instead when the report, its fields, data source or connector is
 * missing, or when no field sits on the value axis.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel : ModelBase
	{
		#region Private Methods
        private async Task<ServerConnectorDataTable> create_data_reader(IServerConnector connector, FinalFilterWithVariablesModel filter, TimeSpan timeout)
        {
            // Each guard returns null rather than throwing, so callers must handle a null table.
            if (this.ReportModel == null) return null;

            var fields = this.ReportModel.Fields;
            if (fields == null) return null;
            if (!fields.Any()) return null;
            if (this.ReportModel.DataSource == null) return null;
            if (connector == null) return null;
            // At least one field must be on the value axis, or no query is built.
            if (fields.All(field => field.Axis == null || field.Axis.Type != Common.Dashboard.ChartAxis.VALUE_DATA_MEMBER)) return null;

            var tableName = this.ReportModel.DataSource.TableName;
            var rowLimit = this.ReportModel.RowLimit;

            var fieldNames = new cFieldNames();
            var aggregate_fields = new cAggregateFields();
            var order_by = new cOrderBy();

            foreach (var field in fields)
            {
                var isValueField = field.Axis != null && field.Axis.Type == Common.Dashboard.ChartAxis.VALUE_DATA_MEMBER;
                var hasAggregation = field.Aggregation != null && field.Aggregation.Type != Aggregation.NON;
                var hasOrderBy = field.OrderBy != null && field.OrderBy.Type != OrderBy.NON;

                // A field is requested if it is a value field, aggregated or sorted. For example,
                // a field with only ascending order is still selected so that the sort can use it.
                if (isValueField || hasAggregation || hasOrderBy)
                    fieldNames.Add(field.DataMember);

                if (hasAggregation)
                {
                    // Only EACH_ROW (grouping), MINIMUM and MAXIMUM map to server aggregates. Any
                    // other type still requests the column but adds no aggregate.
                    switch (field.Aggregation.Type)
                    {
                        case Aggregation.EACH_ROW: aggregate_fields.Add(field.DataMember, eFieldAggregate.GROUP_BY); break;
                        case Aggregation.MINIMUM: aggregate_fields.Add(field.DataMember, eFieldAggregate.MIN); break;
                        case Aggregation.MAXIMUM: aggregate_fields.Add(field.DataMember, eFieldAggregate.MAX); break;
                    }
                }
                if (hasOrderBy)
                {
                   // Sort entries are added in field order, with true for ascending and false for
                   // descending. Other order types add nothing.
                   if(field.OrderBy.Type == OrderBy.ASC)
                        order_by.Add(new cOrderByField(field.DataMember, true));
                   else if(field.OrderBy.Type == OrderBy.DESC)
                        order_by.Add(new cOrderByField(field.DataMember, false));
                }
            }

            var table = new ServerConnectorDataTable(connector, tableName, fieldNames);
            table.set_row_limit(rowLimit);
            table.set_timeout(timeout);
            // The filter must not be null, because its Filter property is read here.
            await table.set_fields(filter.Filter, aggregate_fields, order_by, null);
            return table;
        }
		#endregion
	}
}
