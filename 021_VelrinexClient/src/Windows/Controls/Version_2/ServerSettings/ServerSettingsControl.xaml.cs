/*
 * Shows a server's admin settings: the constructor only stores the connector and desktop, and
 * LoadServerSettings must then be awaited to fetch settings, build and bind the view model, and
 * sort the group mappings grid.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Controls.Version_2;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings
{
    public partial class ServerSettingsControl : UserControl
    {
        /// <summary>
        /// Null until LoadServerSettings finishes, so bindings have no source before then.
        /// </summary>
        private ServerSettingsViewModel ViewModel;
        private IServerConnector Connector;
        private VelrinexDesktop Desktop;

        public ServerSettingsControl(IServerConnector connector, VelrinexDesktop desktop)
        {
            this.Connector = connector;
            this.Desktop = desktop;
            this.InitializeComponent();
        }

        public async Task LoadServerSettings()
        {
            //Load Settings first
            var settings = await this.Connector.GetAdminSettings();

            // Built only after the settings arrive, so the view model starts with loaded data.
            this.ViewModel = new ServerSettingsViewModel(this.Connector, this.Desktop, settings);
            this.DataContext = this.ViewModel;
            // Runs after DataContext is assigned, once the grid's bound data is in place.
            dcGroupMappings.SortBy(colDomain, false);
        }
    }
}
