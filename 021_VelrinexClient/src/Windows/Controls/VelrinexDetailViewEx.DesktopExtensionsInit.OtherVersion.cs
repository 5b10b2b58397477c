/*
 * Refreshes whichever control is active in the detail view and builds the desktop extensions named
 * in the JSON held in the caption field. UpdateActiveControl refreshes a grid in place and reloads
 * the whole view for any other control. InitializeDesktopExtensions fetches extension models from
 * the server only when no cached list exists, registers one view model per model, and reports
 * titles back to the server only after a fresh fetch.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private async Task UpdateActiveControl(object activeControl)
        {
            try
            {
                if (activeControl == null)
                {
                    return;
                }

                // A field wrapper is unwrapped so the grid check below sees the hosted control
                // rather than the wrapper.
                if (activeControl is VelrinexControlField)
                {
                    activeControl = ((VelrinexControlField)activeControl).Control;
                }

                VelrinexGrid grid = activeControl as VelrinexGrid;
                if (grid != null)
                {
                    await grid.RefreshAsync();
                }
                else
                {
                    // Any non-grid control falls back to reloading the whole view.
                    await this.ReloadAsync(false);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at error level and swallowed, so callers awaiting this never
                // see an exception.
                ClientLogExtensions.Log(this, ex, null, true, LogLevel.Error, "Exception during startup");
            }
        }

        private async Task InitializeDesktopExtensions(bool notActive)
        {
            string json = this.caption;
            ClientLogExtensions.Log(this, "Adding json to the detailview", null, "VelrinexDetailViewEx");
            ClientLogExtensions.Log(this, "Clearing local copies of the desktop extensions", null, "VelrinexDetailViewEx");
            // Clearing happens before the JSON check, so a caption without "Extensions" still
            // leaves the extension list empty.
            this.Desktop.DesktopExtensions.Clear();
            JsonElement jsonElement = new JsonElement(json);

            if (!jsonElement.Elements.Exists("Extensions"))
            {
                return;
            }

            bool loadedFromServer = false;

            // Query the required extensions from the server when there is no local copy
            if (this.CurrentExtensionModels == null)
            {
                ClientLogExtensions.Log(this, "Instance Type has no desktop extensions", null, "VelrinexDetailViewEx");
                loadedFromServer = true;

                // Each array entry is cast to string; a non-string entry yields a null id rather
                // than failing here.
                List<string> requiredPluginIds = ((IEnumerable<IJsonElement>)jsonElement.Elements["Extensions"].Value)
                    .Select(element => element.Value as string)
                    .ToList();

                IEnumerable<DesktopExtensionModel> models = await this.Connector.GetDesktopExtensionsAsync(
                    requiredPluginIds,
                    this.Connector.GetInstanceType(this.Context.Scope));
                // The result is cached in CurrentExtensionModels, so later calls reuse it and skip
                // the server query.
                this.CurrentExtensionModels = models as IList<DesktopExtensionModel> ?? models.ToList();
            }

            if (this.CurrentExtensionModels != null && this.CurrentExtensionModels.Any())
            {
                foreach (DesktopExtensionModel desCore in this.CurrentExtensionModels)
                {
                    var desktop = this.VelrinexDesktop;
                    var desktopExtensionViewModel = new DesktopExtensionViewModel(desCore);
                    desktopExtensionViewModel.SetObject(this.CreateExtensionObject(desCore));
                    // An inactive view registers its extensions without showing them in the menu.
                    desktopExtensionViewModel.ShowFromMenu = !notActive;
                    desktop.RegisterExtension(desktopExtensionViewModel);
                }
            }

            // Titles are sent to the server only after a fresh fetch, not when cached models are
            // reused.
            if (loadedFromServer)
            {
                await this.Desktop.DesktopExtensions
                    .Select(viewModel => viewModel.Title)
                    .RegisterAtServerAsync(this.Connector);
            }

            ClientLogExtensions.Log(this, "Using the DetailViewExtensions", null, "VelrinexDetailViewEx");
        }
    }
}
