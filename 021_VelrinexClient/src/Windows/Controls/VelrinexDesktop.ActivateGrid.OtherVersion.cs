/*
 * Switches the desktop to a report grid: ActivateGrid passes its name to
 * CloseAndWriteVelrinexVariableMap, and BringReportGrids writes the dashboard variables into the
 * grid held in Content as a name-to-value map, refreshes it if flagged, shows it and clears
 * PendingReportGrid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent
{
    public async Task<bool> ActivateGrid(string name)
    {
        return await this.CloseAndWriteVelrinexVariableMap(name, true);
    }

    private async void BringReportGrids()
    {
        this.Log("<unreadable text 1>", null, "<unreadable text 2>");

        this.SetIdle();

        // Content must implement IReportUIGrid here, because the cast yields null otherwise.
        IReportUIGrid reportGrid = this.Content as IReportUIGrid;

        // Duplicate variable names make ToDictionary throw.
        Dictionary<string, object> variables = this
            .DashboardVariables
            .ToDictionary<DashboardVariableWithValueViewModel, string, object>(dv => dv.Name, dv => dv.Value);

        reportGrid
            .Dashboard
            .WriteDashboardVariables(variables);

        if (reportGrid.Dashboard.NeedsRefresh)
        {
            // Awaited so the grid is shown only after its refresh finishes.
            await reportGrid.RefreshAsync();
        }

        this.ShowReportGrid(reportGrid);

        this.PendingReportGrid = null;

        this.Log("<unreadable text 3>", null, "<unreadable text 2>");
    }
}
