/*
 * Loads dashboard settings and opens an info dialog for a clicked tile. LoadSettings hands the
 * stored setting to the dashboard model, and ReloadDashboard reloads with no argument.
 * LoadInfoDialog ignores senders that are not tiles, awaits the dialog for the tile's setting,
 * then raises openSettingsHandler, logging failures instead of rethrowing.
 */
using Velrinex.Client.Common.Models;
using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using Common.Logging;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using ActiproSoftware.Text;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class DashboardSettingsBarViewModel : ModelBase
    {
        private const string InfoDialogSource = "LoadInfoDialog";

        public async Task LoadSettings(SettingObjectModel setting)
        {
            await DashboardModel.LoadSettings(setting.Setting);
        }

        private async void ReloadDashboard()
        {
            await LoadDashboard(null);
        }

        private async void LoadInfoDialog(object sender, RoutedEventArgs e)
        {
            this.LogMessage("Opening info dialog", null, InfoDialogSource);
            try
            {
                var tile = sender as TileModel;

                // A non-tile sender returns here, so no dialog, no handler call and no closing log
                // message.
                if (tile is null) return;
                await ShowInfoDialog(new SettingObjectModel { Setting = tile.Setting });
                // Runs only after the dialog task completes, and is skipped if ShowInfoDialog
                // throws.
                openSettingsHandler?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                // The exception is only logged, so execution continues and the closing message is
                // still written.
                this.LogException(ex, ex.Message, true, LogLevel.Error, InfoDialogSource);
            }
            this.LogMessage("Info dialog opened", null, InfoDialogSource);
        }
    }
}
