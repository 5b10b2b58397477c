/*
 * Saves and restores grid layout settings for the settings bar. Saving commits pending layout
 * edits, then asks the parent desktop to store grid settings under the connector's unique ID and
 * the settings name. Loading asks the same parent to restore settings for a setting model's
 * serialization target, then hides the save panel. Both paths cast the layout control's parent to
 * VelrinexDesktop and report failures through a message dialog or the log.
 */
using Common.Logging;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    /// <summary>
    /// Interaktionslogik für SettingsBar.xaml
    /// </summary>
    public partial class SettingsBar : UserControl
    {
        private async void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pending edits are committed first so the saved settings include them.
                layControl.CommitChanges();
                // The cast assumes the layout control sits directly inside a VelrinexDesktop; any
                // other parent throws, and the catch below shows the message.
                VelrinexDesktop page = (VelrinexDesktop)layControl.Parent;
                // A missing connector yields a null ID through the null-conditional instead of
                // throwing here.
                ServerConnectorDataTable? connector = layControl.GetServerConnector();
                await page.SaveGridSettings(connector?.uniqueID, layControl.SettingsName);
                VelrinexDialogManager.ShowMessage("Die Einstellungen wurden gespeichert.");
            }
            catch (Exception)
            {
                VelrinexDialogManager.ShowMessage("BITTE SUCHEN SIE IHRE EINSTELLUNGEN AUS DEM SPEICHER:");
            }
        }

        /// <summary>
        /// The new edit value is not read; the setting comes from the layout control's DataContext,
        /// and any other DataContext type makes the cast throw.
        /// </summary>
        private async void VelrinexButtonEdit2_OnEditValueChanged(object? sender, EditValueChangedEventArgs? e)
        {
            SettingObjectModel setting = (SettingObjectModel)layControl.DataContext;
            await LoadSettings(setting);
        }

        /// <summary>
        /// Failures are only logged here, not shown to the user.
        /// </summary>
        private async void LoadPendingSetting(SettingObjectModel setting)
        {
            try
            {
                await LoadSettings(setting);
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Die Einstellungen konnten nicht geladen werden.");
            }
        }

        private async void LoadGrid()
        {
            try
            {
                // Both reload flags are passed as false.
                await layControl.ReloadAsync(false, false);
            }
            catch (Exception ex)
            {
                this.LogException(ex, null, true, LogLevel.Error, "Das Grid konnte nicht geladen werden.");
            }
        }

        private async Task LoadSettings(SettingObjectModel setting)
        {
            try
            {
                VelrinexDesktop parent = (VelrinexDesktop)layControl.Parent;
                // Unlike saving, the connector is taken from the parent desktop rather than from
                // the layout control.
                ServerConnectorDataTable? connector = parent.GetServerConnector();
                await parent.RestoreGridSettings(connector?.uniqueID, setting.serializationTarget.ToString());
                // The save panel is unpinned and hidden through the dispatcher, and the await
                // waits for that queued work to finish.
                await Dispatcher.BeginInvoke(() =>
                {
                    savegrid.Unpin();
                    savegrid.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception ex)
            {
                VelrinexDialogManager.ShowMessage("BITTE SUCHEN SIE IHRE EINSTELLUNGEN AUS DEM SPEICHER: ");
            }
        }
    }

}
