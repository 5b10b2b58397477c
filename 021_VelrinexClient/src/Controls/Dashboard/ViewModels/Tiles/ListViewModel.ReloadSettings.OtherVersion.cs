/*
 * Loads a list tile's settings, fills its grid from a server data table and fetches a filter
 * model. Settings load once, guarded by the shared isInitialized flag: first by tile name, then by
 * tile type if nothing is found. Failures while loading records or fetching the filter are logged,
 * not thrown.
 */
namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    using global::Velrinex.Client.Common.DataLayer;
    using global::Velrinex.Client.Common.ServerConnector;
    using global::Velrinex.Client.Controls.Dashboard.Controls;
    using global::Velrinex.Client.Controls.Dashboard.Interfaces;
    using global::Velrinex.Client.Controls.Dashboard.Models;
    using global::Velrinex.Client.Controls.Dashboard.Models.Wrappers;
    using global::Velrinex.Client.Controls.Dashboard.ViewModels;
    using global::Velrinex.Client.Windows.Controls.Desktop;
    using global::Velrinex.Client.Windows.Controls.Desktop.Bindable;
    using global::Velrinex.Client.Windows.Controls.Desktop.Commands;
    using global::Velrinex.Client.Windows.Controls.Desktop.Grid;
    using global::Velrinex.Client.Windows.Controls.Desktop.Helpers;
    using global::Velrinex.Client.Windows.Controls.Desktop.Utils;
    using global::Velrinex.Client.Windows.Controls.Dialogs;
    using global::Velrinex.Client.Windows.ControlsV2.Controls;
    using global::Velrinex.Types;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    public partial class ListViewModel : RefreshableTileViewModel
    {
        /// <summary>
        /// Returns whether a TileModel exists, on every call, even when settings were already
        /// loaded.
        /// </summary>
        private async ValueTask<bool> ReloadSettings()
        {
            if (!this.isInitialized && this.TileModel != null)
            {
                SettingObjectModel item = await this.Manager.GetSetting(
                    this.SelectedItem.Item.Id,
                    this.TileModel.TileName);

                // No setting is stored under the tile name, so the type-level setting is tried
                // next.
                if (item == null)
                {
                    item = await this.Manager.GetSetting(
                        this.SelectedItem.Item.Id,
                        this.TileModel.TileType,
                        false);

                    this.Logger.TraceFormat(
                        "[ListViewModel.ReloadSettings()] -->{0}<--, {1}, {2}, Settings GET Result Is Not Null {3}",
                        this.TileModel.TileType,
                        this.TileCaption,
                        this.TileModel.TileName,
                        item != null);
                }

                // Settings may end up null if both lookups fail. The flag is still set, so later
                // calls do not retry the lookups.
                this.Settings = item;
                this.isInitialized = true;
            }

            return this.TileModel != null;
        }

        private async Task ReloadRecords(Task<ServerConnectorDataTable> dataTable)
        {
            try
            {
                if (dataTable != null)
                {
                    // Cleared before awaiting so the old rows are not shown while the new table
                    // loads.
                    this.FieldsSource = null;

                    ServerConnectorDataTable table = await dataTable;

                    // If the await throws, FieldsSource stays null and Columns keeps its previous
                    // value.
                    this.FieldsSource = table.Rows;
                    this.Columns = table.Columns;
                }
            }
            catch (Exception ex)
            {
                string message = string.Concat(this.TileCaption, " [ListViewModel.LoadData()] Unexpected Exception occured: ", ex.Message);
                this.Logger.Error(ex, message);
            }
        }

        private async Task<FinalFilterWithVariablesModel> FinalFilter()
        {
            try
            {
                // Task.Run moves the filter selection off the calling thread.
                return await Task.Run(() => VelrinexDesktop.Desktop.Manager.SelectFiltersViaQueryModel());
            }
            catch (Exception ex)
            {
                base.Logger.Error(ex, "[CreateChangeFilterCommand] Unexpected Exception occured");
            }

            // Reached only after an exception, so callers must handle a null result.
            return null;
        }
    }
}
