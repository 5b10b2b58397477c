using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.ViewModels;

public partial class TileLayoutControlViewModel : ModelBase
{
    #region Methods
    
    private async Task UpdateDashboardTitle(string value)
    {
        // Equal titles skip both the notification and the reload.
        if (dashboardTitle == value) return;
        dashboardTitle = value;
        OnPropertyChanged("DashboardTitle");

        try
        {
            // Load:
            DashboardModel? dashboard = DashboardName == "Default"
                ? await DashboardModel.GetDefaultDashboardModelForUser(Connector)
                : await DashboardModel.LoadDashboard(Connector, DashboardName);
            // The default loader may return null; for the default key a second lookup by key is
            // tried before giving up.
            if (dashboard == null && DashboardName == "Default")
                dashboard = await DashboardModel.LoadDashboard(Connector, DashboardName);
            // No dashboard found by either path leaves the current one applied and the new title
            // already set.
            if (dashboard == null) return;

            // Apply:
            if (DashboardName == "Default")
                dashboard.DashboardName = "Default";
            await ApplyDashboard(dashboard);
        }
        catch (Exception ex)
        {
            this.LogException(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, "UpdateDashboardTitle");
        }
    }
    
    /// <summary>
    /// Puts a loaded dashboard in place (variables, filter) and rebuilds its tiles with their
    /// data.
    /// </summary>
    private async Task ApplyDashboard(DashboardModel dashboard)
    {
        await SetDashboardModel(dashboard);
        await ReloadLayout(true);
    }

    protected override async void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(Data)) return;
        // Blocks the calling thread up to one second waiting for dataLoaded; on timeout the tiles
        // are not refreshed.
        if (!dataLoaded.Wait(1000))
        {
            this.LogInfo("Data changed before the dashboard was ready.", null, "Dashboard");
            return;
        }
        this.LogInfo("Data changed, updating tiles.", null, "Dashboard");
        // Only the dashboard named "Default" refreshes its tiles here; others stop after logging.
        if (Data.Name != "Default") return;
        await UpdateTiles();
    }
    
    #endregion
}
