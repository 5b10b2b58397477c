/*
 * Handles three main-window jobs: sending a client identifier to the server and then reloading
 * user data and the desktop, reloading or detaching the current dashboard, and closing every
 * document tab before removing the docking layout.
 */
using System;
using DevExpress.Xpf.Docking;
using System.Windows;
using Velrinex.Types;
using System.Threading.Tasks;
using Velrinex.Client.Common.Git;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Git;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Newtonsoft.Json;
using Velrinex.Database;
using Velrinex.Client.Windows.Logging;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2, INotifyPropertyChanged
    {
        private async Task AuthenticateClientByGUID(string clientGUID, VelrinexDesktop desktop)
        {
            var fields = new cFields();
            fields[""].Value = clientGUID;
            // Each step is awaited in turn, so user info is only fetched after the request
            // finishes, and caches are cleared before the desktop reloads.
            await this.Connector.Request("", this.Connector.Session.Token, fields);
            await this.Connector.GetActiveUserInfo(true);
            this.Connector.RefreshSubscriptions();
            App.ClearCaches();
            desktop.Reload();
        }

        internal async Task RefreshDashboard()
        {
            if (this.dashboard != null)
            {
                // A dashboard is reloaded if it is shared or hosted by this window's own host;
                // otherwise it is detached.
                if (this.dashboard.Host.Settings.IsShared || this.dashboard.Host == this.DashboardHost)
                    await this.dashboard.ReloadAsync();
                else
                    this.dashboard.Detach();
            }
        }

        internal async Task<bool> CloseAllDocuments()
        {
            // Goes from the last tab to the first so that removing a panel never shifts the tabs
            // still to be visited; with 3 tabs it reads items 2, 1, then 0.
            for (int index = this.dockControl.NumberOfTabs; index > 0; index--)
            {
                DocumentPanel panel = (DocumentPanel)this.dockControl.Items[index - 1];
                // If one panel's cleanup returns false, this returns false at once; tabs already
                // removed stay removed, and the rest, the layout and all fields stay as they were.
                if (!await this.CleanupTabPanel(panel))
                    return false;
                ((Collection<BaseLayoutItem>)(panel.Parent as DocumentGroup).Items).Remove(panel);
            }
            // This is reached only after every tab has been cleaned up and removed.
            this.GridMain.Children.Remove(this.dockControl.DockLayoutManager);
            this.dashboard = null;
            this.dockControl = null;
            this.ActiveDesktop = null;
            return true;
        }
    }
}
