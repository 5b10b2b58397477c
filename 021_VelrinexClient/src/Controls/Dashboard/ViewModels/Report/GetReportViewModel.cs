using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using GenericReportOptions = Velrinex.Client.Common.Dashboard.BusinessLogicLayer.ViewModels.Report.GenericReportOptions;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;

/// <summary>
/// What a report runs with: its variables with their values, further named values, the options
/// of a generic report and, for a report on given rows, those rows.
/// </summary>
public class ReportParameters
{
    public GenericReportOptions GenericReportOptions { get; set; }

    public IEnumerable<VariableModel> ReportVariables { get; set; }

    public Dictionary<string, object> AdditionalVariables { get; set; }

    public ServerConnectorDataTable DataSource { get; set; }
}

/// <summary>
/// Loads the rows of a report from its source: the SQL text (the variables' values as query
/// parameters), the Lua script (its table, or the SQL text it returns) or the records of the
/// database object with the report's fields and filter. A report on given rows (DataSource)
/// shows those.
/// </summary>
public class GetReportViewModel
{
    public async Task<ServerConnectorDataTable> Execute(IParent parent, IServerConnector connector, ReportModel report, ReportParameters parameters)
    {
        if (parameters?.DataSource != null)
            return parameters.DataSource;

        var variables = parameters?.ReportVariables?.ToList() ?? report.ReportVariables ?? new List<VariableModel>();

        switch (report.ValueSource?.Type ?? ListTileSource.DatabaseObject)
        {
            case ListTileSource.Sql:
                return await RunSqlAsync(connector, report.SqlText, variables, parameters?.AdditionalVariables);

            case ListTileSource.LuaSql:
            {
                var sqlText = await LuaHelper.RunLuaScript<string>(connector, parent, report.LuaText, report.Caption);
                return await RunSqlAsync(connector, sqlText, variables, parameters?.AdditionalVariables);
            }

            case ListTileSource.LuaDataTable:
                return await LuaHelper.RunLuaScript<ServerConnectorDataTable>(connector, parent, report.LuaText, report.Caption);

            default:
            {
                if (report.SelectedDatabaseObject == null)
                    return null;

                var fieldNames = new cFieldNames();
                foreach (var field in report.SelectedDatabaseFields ?? new List<Models.TileFieldModel>())
                    fieldNames.Add(field.FieldName);

                var allVariables = await DashboardVariableModel.GetAllVariables(connector);
                var finalFilter = await DatabaseHelper.GetFinalFilterWithVariables(report.Filter, allVariables, null, connector);
                var table = new ServerConnectorDataTable(connector, report.SelectedDatabaseObject.Name, fieldNames);
                await table.Open(finalFilter.Filter);
                return table;
            }
        }
    }

    private static async Task<ServerConnectorDataTable> RunSqlAsync(IServerConnector connector, string sqlText, IEnumerable<VariableModel> variables, Dictionary<string, object> additionalVariables)
    {
        if (string.IsNullOrEmpty(sqlText))
            return null;

        var queryParameters = DatabaseHelper.GetSqlVariables(connector, ref sqlText, null, null, variables);
        if (additionalVariables != null)
        {
            foreach (var additional in additionalVariables.Where(a => queryParameters.All(p => p.Name != a.Key)))
                queryParameters.Add(new DynamicQueryParameter { Name = additional.Key, Value = additional.Value });
        }

        var table = new ServerConnectorDataTable(connector);
        await table.OpenSQL(sqlText, queryParameters);
        return table;
    }
}
