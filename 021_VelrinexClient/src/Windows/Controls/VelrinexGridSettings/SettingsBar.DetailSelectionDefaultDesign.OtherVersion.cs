/*
 * Passes a detail-view setting selection to GridSettings with a path picked from its parameters,
 * and saves the grid design as the default, reporting the outcome in a message box.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Controls.Dashboard.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    public partial class SettingsBar : UserControl
    {
        public void SelectionDetailViewSelectionChanged(SettingObjectModel setting)
        {
            // ContainsKey is checked first so the indexer is never read for a missing key, which
            // would throw.
            if (GridSettings.Parameters.ContainsKey("") && GridSettings.Parameters[""] == "")
            {
                GridSettings.SelectSetting(setting, string.Concat(GridSettings.BasePath, GridSettings.DetailPath), false);
                // Returning here stops the fallback call below from making a second selection.
                return;
            }

            GridSettings.SelectSetting(setting, "", false);
        }

        private void SetAsDefaultDesignClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                GridSettings.SetAsDefaultDesign();
                VelrinexMessageBox.Show(Properties.Resources.DefaultDesignSaved, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            catch (Exception)
            {
                // Any exception from saving ends here and only shows the failure message, so the
                // click handler does not rethrow.
                VelrinexMessageBox.Show(Properties.Resources.DefaultDesignSaveFailed, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
        }
    }
}
