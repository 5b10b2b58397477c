using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Types;
using Velrinex.Database;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexSettingNameSelection.xaml
    /// </summary>
    public partial class VelrinexSettingNameSelection : UserControl
    {
                
        /// <summary>
        /// Builds and opens a popup of allowed values for the selected setting. The handler is
        /// async void, so every failure, including load errors, must be caught here and shown to
        /// the user.
        /// </summary>
        private async void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without a selected entry there is nothing to edit, so the event is left
                // unhandled.
                if (this.ListBoxSettings.SelectedItem is null) return;
                e.Handled = true;
                var tmpSetting = this.ListBoxSettings.SelectedItem as SettingObjectModel;
                var ContextMenu = new ContextMenu();     
                ContextMenu.Style = this.TryFindResource("VS14ContextMenu") as Style;

                // A blank first entry stands for "no value"; it is ticked when the setting has no
                // name or when no loaded value matches.
                var firstItem = new MenuItem();
                firstItem.IsCheckable = true;
                ContextMenu.Items.Add(firstItem);
                if (tmpSetting is not null && tmpSetting.Name is null)
                {
                    firstItem.IsChecked = true;
                }

                var items = new cFieldNames() { "name", "description" };
                var settingDT = new ServerConnectorDataTable(AppParameters.ClientConnector, "hlf_setting", items);
                await settingDT.GetDataSafeAsync(null, null);

                if (tmpSetting is not null)
                {
                    items = new cFieldNames() { "hlg_select_value" };
                    var valueDT = new ServerConnectorDataTable(AppParameters.ClientConnector, "hlf_setting", items);
                    await valueDT.GetDataSafeAsync(null, null);

                    // Stays empty when the value query returns no rows, so no entry is ticked by
                    // this comparison.
                    string selectvalue = string.Empty;
                    if (valueDT.Count() > 0)
                    {
                        selectvalue = valueDT.CurrentRow["hlg_select_value"].ToString();
                    }

                    bool found = false;
                    foreach (var setting in settingDT)
                    {
                        // An entry can be ticked twice over: once from the stored select value and
                        // again when it matches the setting's own name.
                        bool isSelected = setting["name"].ToString() == selectvalue;
                        var tmpItem = new MenuItem();
                        tmpItem.IsCheckable = true;
                        tmpItem.Header = setting["description"].ToString();
                        tmpItem.Tag = setting["name"].ToString();
                        tmpItem.IsChecked = isSelected;

                        tmpItem.Click += new RoutedEventHandler(this.MenuItem_Click);
                        ContextMenu.Items.Add(tmpItem);

                        if (tmpSetting.Name != null && tmpSetting.Name.ToString() == setting["name"].ToString())
                        {
                            found = true;
                            tmpItem.IsChecked = true;
                        }
                    }

                    // Only reached with a selected setting; if no loaded name matched, the blank
                    // entry carries the tick.
                    if (!found)
                    {
                        firstItem.IsChecked = true;
                    }
                }

                firstItem.Click += new RoutedEventHandler(this.MenuItem_Click);
                // Anchors the popup to the clicked text block.
                ContextMenu.PlacementTarget = sender as UIElement;
                ContextMenu.IsOpen = true;

            }
            catch (Exception ex)
            {
                Helpers.ExceptionHelper.ShowException(this, ex, "Suche Einstellung");
            }
        }

    }
}
