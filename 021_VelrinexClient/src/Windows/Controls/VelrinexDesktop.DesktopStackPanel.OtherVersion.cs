/*
 * Loads the desktop extension models for an object name, caches them per name, and swaps the
 * single element shown in the extension stack panel. On a cache miss or forced refresh, the update
 * method asks the server for desktop-extension setting names, then fetches the extensions, loads
 * their plugins and stores the list.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        private async Task updateDesktopExtension(string objectName = null, bool force = false)
        {
            var resolvedName = objectName ?? this.dashboardDesktopTitle;

            this.LogMessage("<log-prefix>" + resolvedName + "<log-start>", null, "<log-source>");

            // The cache is keyed by the resolved name, so a null name shares the dashboard title's
            // entry; force skips the lookup and reloads.
            if (force || !this.extensionsByGroup.ContainsKey(resolvedName))
            {
                var ConnectionSettings = (await this.server.GetActiveSettingsObjectsAsync(resolvedName, "<setting-filter>", SettingType.DESKTOP_EXTENSIONS, false, false))
                    .Select(x => x.Name).ToList();

                var resultingPluginQuery = await this.server.GetAllDesktopExtensionsAsync(ConnectionSettings, this.server.ResolveObjectName(objectName ?? this.dashboardDesktopTitle));
                this.extensionModels = resultingPluginQuery.ToList();

                // The cache is written only after plugin loading finishes, so a throwing await
                // leaves the entry absent.
                await PluginLoader.EnsureLoadedAsync(this.extensionModels.Select(x => x.Name), this.server);

                this.extensionsByGroup[resolvedName] = this.extensionModels;
            }
            else
            {
                this.extensionModels = this.extensionsByGroup[resolvedName];
            }

            this.LogMessage("<log-prefix>" + resolvedName + "<log-end>", null, "<log-source>");
        }

        public async Task UpdateDesktopStackPanel(UIElement element)
        {
            // Clearing first keeps at most one element in the panel.
            this.ExtensionPanelStack.Children.Clear();
            await this.UiThread(() => this.ExtensionPanelStack.Children.Add(element));
        }
    }
}
