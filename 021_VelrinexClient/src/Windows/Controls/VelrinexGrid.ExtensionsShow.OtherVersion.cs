/*
 * Loads the desktop extensions for the grid's selected design and shows them in the main window.
 * It first clears the window's extension list, then stops if no design is selected. If no
 * extension models are cached, it notifies the user, reads the names under the current server
 * setting's "_f_designs" element and loads models through the connector for the table's object id.
 * Each model is wrapped in a view model, initialized with its own context and added to the window;
 * with no models, a not-loaded notice is sent instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Newtonsoft.Json;
using Velrinex.Types;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using DevExpress.Xpf.Grid;
using Color = System.Windows.Media.Color;
using System.Windows.Threading;
using Velrinex.Forms;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using System.Reflection.Emit;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainerBase, IDesktopUserControlWithSettings
    {
        private async Task PerformExtensionsShow()
        {
            var mainWindow = GetVelrinexMainWindow();
            if (mainWindow != null)
            {
                // Clearing happens before the design check, so the window's list is emptied even
                // when the method returns early just below.
                mainWindow.ExtensionViewModels.Clear();
            }
            if (string.IsNullOrEmpty(SelectedDesignName))
            {
                return;
            }
            var loadedFromSettings = false;
            if (this.CurrentExtensionModels == null)
            {
                // This notice is sent before the load is tried, so it appears even when loading
                // from settings then succeeds.
                NotificationExecutor.Send(this, "MSG_EXTENSIONS_NOT_AVAILABLE", null, "TITLE_EXTENSIONS_NOT_LOADED", NotificationType.Information);
                // The flag is set before the checks below, but any of those returns ends the
                // method, so it only reaches the save step once a load has run.
                loadedFromSettings = true;
                var setting = CurrentServerSetting;
                if (!setting.Elements.ContainsKey("_f_designs"))
                {
                    return;
                }
                var columnNames = setting.Elements["_f_designs"].Elements.Select(x => x.ToString()).ToList();
                if (!columnNames.Any())
                {
                    return;
                }
                var extensions = await Model.Connector.LoadDesktopExtensions(columnNames, Model.Connector.GetObjectId(Model.TableName));
                // A list result is kept as is, any other sequence is copied to a list, and null
                // becomes an empty list, which leads to the not-loaded notice below.
                this.CurrentExtensionModels = extensions as IList<DesktopExtensionModel> ?? extensions?.ToList() ?? new List<DesktopExtensionModel>();
            }
            if (this.CurrentExtensionModels != null && this.CurrentExtensionModels.Any())
            {
                foreach (var model in this.CurrentExtensionModels)
                {
                    // The main window is fetched again for each model; like the Clear step
                    // above, AddExtension is skipped when no main window is found.
                    var desktop = GetVelrinexMainWindow();
                    var viewModel = new DesktopExtensionViewModel(model);
                    viewModel.SetInitialized(CreateExtensionContext(model));
                    desktop?.AddExtension(viewModel);
                }
            }
            else
            {
                NotificationExecutor.Send(this, "MSG_EXTENSIONS_NOT_LOADED", null, "TITLE_EXTENSIONS_NOT_LOADED", NotificationType.Information);
            }
            if (loadedFromSettings && mainWindow != null)
            {
                // Only runs after loading from settings with a main window found, and saves the
                // names of everything on the desktop, not just the models added here.
                await GetVelrinexMainWindow().Extensions.Select(x => x.Name).SaveActiveExtensions(Model.Connector);
            }
        }
    }
}
