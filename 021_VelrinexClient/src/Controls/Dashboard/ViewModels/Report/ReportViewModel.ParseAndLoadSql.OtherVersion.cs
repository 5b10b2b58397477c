/*
 * Turns each dashboard variable fetched from the server into an equality filter whose bounds are
 * the variable's default value, then hands the SQL text and these filters to the template parser
 * along with the selected visualization's auto-refresh settings. A separate method populates the
 * report and logs any exception instead of letting it propagate.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

using System.Threading.Tasks;

using Velrinex.Database;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;

using Common.Logging;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;
#region " ReportViewModel "
public partial class ReportViewModel : ModelBase
{
    #region " Private Methods "
    private async Task<IEnumerable<DashboardVariableViewModel>> GetDashboardVariableList()
    {
        return await Common.Client.GetByControlRef2<DashboardVariableViewModel>(null);
    }

    private async Task<object> ParseSqlToVariables(string sqlText)
    {
        // The list is fetched again on every call rather than reused, so each parse sees the
        // current variables.
        this.DashboardVariableCollection = await this.GetDashboardVariableList();

        // Stays empty when sqlText is null, so the template parser then receives no filters.
        List<FilterObject> filterList = new();

        // Are there any variables in the SQL, created in the Report ?
        if (sqlText != null)
        {
            // Loop throuh all variables
            foreach (DashboardVariableViewModel dashboardVariable in this.DashboardVariableCollection)
            {
                // Create the filter ( in those cases for a single value, but can have more values ( multi select ) )
                FilterObject newFilterObject = new()
                {
                    Name = dashboardVariable.Name,
                    FilterComparison = FilterComparison.Equals,
                    LineExpression = [
                        (FilterOperator.Begin, dashboardVariable.DefaultValue),
                            (FilterOperator.End, dashboardVariable.DefaultValue)]
                };
                // Begin and End both carry the default value, so each filter is a single-value
                // range; a default of 5 gives (Begin, 5) and (End, 5).
                filterList.Add(newFilterObject);
            }
        }

        // With no visualization selected, auto-refresh is passed as off and its expression as
        // empty.
        if (this.SelectedVisualization == null)
        {
            return await this.ParseAndLoadSqlTemplate(sqlText, filterList, false, string.Empty);
        }
        else
        {
            VisualizationConfigurationBase? visualizationViewConfiguration = this.SelectedVisualization.ViewConfiguration;

            return await this.ParseAndLoadSqlTemplate(sqlText, filterList, visualizationViewConfiguration.AutoRefresh, visualizationViewConfiguration.AutoRefreshExpression);
        }
    }

    private async Task ParseAndLoadSql()
    {
        try
        {
            await this.PopulateReport(null);
        }
        catch (System.Exception ex)
        {
            // The exception is logged at error level and not rethrown, so the awaiting caller
            // continues normally.
            this.LogException(ex, ex.Message, true, LogLevel.Error, nameof(ParseAndLoadSql));
        }
    }
    #endregion
}
#endregion
