/*
 * Runs a report: it stops early when there are no report outputs, applies the given variable
 * models, refreshes the data, then renders each output onto a desktop, either as a pivot grid or
 * as a plain grid. The method is async void, so callers can't await it or catch its exceptions.
 * The finally block clears the parent's loading message on early return, on completion and on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel : ModelBase
    {
        protected override async void ExecuteStart(IEnumerable<VariableModel> variableModels)
        {
            try
            {
                // A null or empty output list ends the run before any variables are set or data is
                // refreshed.
                if (ReportOutputWrappers() == null || !ReportOutputWrappers().Any())
                {
                    this.LogInfo("", null, "");
                    return;
                }

                ((VelrinexDesktop)Parent).EnsureInitialized();

                // A null variableModels leaves the current variables as they are, and later the
                // desktop's variable list is left untouched too.
                if (variableModels != null)
                {
                    SetVariableModels(variableModels);

                    // Only dynamic reports apply the models and map them onto the report's
                    // dashboard variables.
                    if (IsDynamic)
                    {
                        ApplyVariableModels(variableModels);

                        if (Report.DashboardVariables != null)
                            MapDashboardVariables(Report.DashboardVariables);
                    }
                }

                await RefreshDataAsync(true);

                // A non-dynamic report with no data table stops here, while a dynamic one falls
                // back to CachedDataTable.
                if (DataTable == null && !IsDynamic)
                    return;

                if (DataTable == null)
                    DataTable = CachedDataTable;

                EnsureCache();

                foreach (var reportOutputWrapper in ReportOutputWrappers())
                {
                    // The desktop is looked up again for each output; a lookup that yields no
                    // VelrinexDesktop skips only that output.
                    VelrinexDesktop desktop = await Parent.GetParent(ServerId) as VelrinexDesktop;

                    if (desktop == null)
                        continue;

                    desktop.EnsureInitialized();
                    RefreshItemName(desktop);

                    // Pivot outputs are added as a plugin and shown directly, and every other
                    // output type goes through CreateGrid followed by a refresh.
                    if (reportOutputWrapper.Type == ReportOutput.PivotGrid)
                    {
                        var pivotGridLoader = new PivotGridLoader();
                        pivotGridLoader.Grid = CreatePivotGrid(Name, Item.Content, Connector, DataTable);
                        await desktop.AddPlugin(pivotGridLoader.Grid, ServerId);
                        desktop.Loaded += pivotGridLoader.OnLoaded;
                        desktop.ShowContent();
                        desktop.Caption = pivotGridLoader.Grid.Caption;
                    }
                    else
                    {
                        await desktop.CreateGrid(DataTable, this, ServerId);
                        await desktop.RefreshAsync();
                    }

                    desktop.LoadingMessage = null;

                    // The desktop's variables are replaced, not appended: the list is cleared and
                    // refilled from the models before the refresh.
                    if (variableModels != null)
                    {
                        desktop.HasVariables = true;
                        desktop.Variables.Clear();
                        desktop.Variables.AddRange(variableModels.Select(CreateDashboardVariable));
                        await desktop.RefreshVariablesAsync(false);
                    }
                }
            }
            finally
            {
                ((VelrinexDesktop)Parent).LoadingMessage = null;
            }
        }
    }
}
