/*
 * Saves whichever editor panel is currently shown in MenuContent, picking the save path by the
 * panel's runtime type: dashboard, report, tile or variable, or adding a tile when dashboard
 * settings are active. Each branch closes the broadcast content only after its save reports
 * success. The dashboard and tile branches may then refresh the active tile layout. Exceptions
 * from any branch go to HandleException rather than being rethrown.
 */
#nullable enable
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using Velrinex.Client.Controls.Dashboard.SettingsBar.ReportSettings;
using Velrinex.Client.Controls.Dashboard.ViewModels;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    /// <summary>
    /// Represents the viewmodel instance of the tile control.
    /// </summary>
    public partial class DashboardSettingsBarViewModel : ModelBase
    {
        /// <summary>
        /// Saves and reloads the content.
        /// </summary>
        public async Task SaveAndReloadContent()
        {
            LogWriter.Trace(this, "Start", null, nameof(SaveAndReloadContent));
            try
            {
                // The branches are tested in order, so only the first matching content is saved;
                // if none match and IsDashboardSettings is false, nothing happens.
                if (this.MenuContent is NewDashboardSettingsBar newSettingsBar)
                {
                    if (await newSettingsBar.Content.SaveAsync(this.Connector))
                    {
                        this.CloseBroadcastContent();
                        // The layout is re-applied only when the saved backup's name equals the
                        // dashboard currently shown, so saving another dashboard leaves the
                        // current view unchanged.
                        if (this.ActualTileLayoutViewModel.DashboardName == newSettingsBar.Content.Backup.Name)
                        {
                            await this.ActualTileLayoutViewModel.ApplyAsync(newSettingsBar.Content.Backup);
                        }
                    }
                }
                else if (this.MenuContent is ReportSettingsControl reportContent)
                {
                    string? errorMessage = null;
                    // Validation runs before any save; on failure the message is shown and the
                    // method returns without saving or closing.
                    if (!TryValidate(reportContent.ViewModel.ReportModel.Query, ref errorMessage))
                    {
                        VelrinexMessageBox.Show(errorMessage, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                        return;
                    }

                    if (await reportContent.ViewModel.ReportModel.SaveAsync(this.Connector, false))
                        this.CloseBroadcastContent();
                }
                else if (this.MenuContent is NewTileSettingsBarViewModel viewModel)
                {
                    if (!IsValidRefreshInterval(viewModel.Settings.RefreshInterval))
                    {
                        VelrinexMessageBox.Show(MessageProvider.InvalidRefreshInterval, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                        // An invalid interval does not stop the save: it is reset to 15, applied,
                        // and processing continues.
                        viewModel.Settings.RefreshInterval = 15;
                        viewModel.ApplySettings();
                    }

                    // Every query must validate; the first failing one shows its message and
                    // returns, so nothing is written.
                    foreach (var item in viewModel.Content.Queries)
                    {
                        string? queryError = null;
                        if (!TryValidate(item, ref queryError))
                        {
                            VelrinexMessageBox.Show(queryError, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                            return;
                        }
                    }

                    // After a successful write, tiles are reloaded only if some tile's
                    // CurrentMetadataEditor is this view model.
                    var success = await viewModel.WriteToDatabase();
                    if (success)
                    {
                        // With KeepOpen set, the panel stays open after a successful write.
                        if (!viewModel.KeepOpen)
                            this.CloseBroadcastContent();

                        // reload tiles
                        if (this.ActualTileLayoutViewModel.Tiles.Any(tile => tile.CurrentMetadataEditor == viewModel))
                            await this.ActualTileLayoutViewModel.LoadTilesAsync();
                    }
                }
                else if (this.MenuContent is NewVariableSettingsBar newVariableContent)
                {
                    if (await newVariableContent.ViewModel.SaveAsync())
                        this.CloseBroadcastContent();
                }
                else if (this.IsDashboardSettings)
                {
                    if (await this.ActualTileLayoutViewModel.AddTile())
                        this.CloseBroadcastContent();
                }
            }
            catch (Exception ex)
            {
                // The error is logged at Error level under this method's name, and callers
                // awaiting the task see normal completion.
                this.HandleException(ex, ex.Message, true, LogLevel.Error, nameof(SaveAndReloadContent));
            }

            LogWriter.Trace(this, "End", null, nameof(SaveAndReloadContent));
        }
    }
}
