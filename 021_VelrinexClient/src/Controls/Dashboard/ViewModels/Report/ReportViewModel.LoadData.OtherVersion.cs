/*
 * Loads a report's data when it is opened or refreshed. LoadData chooses between loading the
 * report's variables, running its query, or showing an empty table. GetDataTable runs SQL through
 * a server connector after binding every report variable as a parameter. Exceptions raised while
 * loading are logged and not rethrown.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Common.Logging;

using DevExpress.Mvvm;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Types;

using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;

public partial class ReportViewModel : ModelBase
{
    private async Task LoadData(bool openingReport)
    {
        this.LogInfo("Report " + Report?.Name + " loading...", null, "ReportViewModel");
        try
        {
            // A report without tiles has nothing to display, so it only loads its variables.
            if (Report.Tiles == null || Report.Tiles.Count <= 0)
            {
                await LoadVariables(Report.Variables);
            }
            else if (ShouldQueryData(openingReport))
            {
                await QueryData();
            }
            else if (openingReport)
            {
                // When opening without a query, Table is set to EmptyTable; a refresh that skips
                // the query leaves Table as it was.
                Table = EmptyTable;
            }
        }
        catch (Exception exc)
        {
            // The exception is swallowed here, so the closing "loaded" message below is still
            // logged.
            this.LogError(exc,
                          exc.Message,
                          true,
                          LogLevel.Error,
                          "ReportViewModel");
        }

        this.LogInfo("Report " + Report?.Name + " loaded.", null, "ReportViewModel");
    }

    private async Task<ServerConnectorDataTable> GetDataTable
        (IServerConnector connector,
         string sqlText,
         TimeSpan timeout)
    {
        // Null or empty SQL returns null without contacting the server.
        if (string.IsNullOrEmpty(sqlText)) return null;

        var variables = await GetAllVariables();
        // sqlText is passed by ref, so the connector may rewrite it while building parameters;
        // OpenSQL then runs the rewritten text.
        var parameters = connector.ConvertVariablesToParameterString(ref sqlText,
                                                                     variables.Select(x => x.VariableModel),
                                                                     null,
                                                                     DashboardViewModel);
        var serverConnectorDataTable = new ServerConnectorDataTable(connector);
        serverConnectorDataTable.Parameters = parameters;
        serverConnectorDataTable.TimeoutInSeconds = new TimeSpan?(timeout);
        await serverConnectorDataTable.OpenSQL(sqlText);
        return serverConnectorDataTable;
    }
}
