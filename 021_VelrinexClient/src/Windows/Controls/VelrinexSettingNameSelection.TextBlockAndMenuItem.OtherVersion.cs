/*
 * Part of a settings-selection control. A click on a text block opens a context menu built from
 * server-side setting rows, ticking the entry that matches the selected list item. Choosing an
 * entry writes that entry's header into the item's hidden field, both on the server record and in
 * the model. Alongside this sit a mapping from the control's setting type to a localized title, a
 * refresh of the settings identifier when the database object name changes, and an async wrapper
 * that starts a settings reload. The menu builder and the click handler both read the list box's
 * current selection at the moment each one runs.
 */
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
                
        private async void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without a selection the event stays unhandled and no menu opens.
                if (this.ListBoxSettings.SelectedItem is null) return;
                e.Handled = true;
                // The cast yields null if the selected item isn't a SettingObjectModel; the menu
                // then holds only the blank first entry, unchecked.
                var tmpSetting = this.ListBoxSettings.SelectedItem as SettingObjectModel;
                var ContextMenu = new ContextMenu();     
                ContextMenu.Style = this.TryFindResource("VS14ContextMenu") as Style;

                // This entry has no header, so choosing it passes a null value to MenuItem_Click.
                // It is ticked when the selected setting has no name, or when no row matches that
                // name.
                var firstItem = new MenuItem();
                firstItem.IsCheckable = true;
                ContextMenu.Items.Add(firstItem);
                if (tmpSetting is not null && tmpSetting.Name is null)
                {
                    firstItem.IsChecked = true;
                }

                var items = new cFieldNames() { "name", "description" };
                // The awaits below finish before the menu opens, so it appears only after both
                // server reads complete.
                var settingDT = new ServerConnectorDataTable(AppParameters.ClientConnector, "hlf_setting", items);
                await settingDT.GetDataSafeAsync(null, null);

                if (tmpSetting is not null)
                {
                    // A second read of the same table fetches each row's select value, used to
                    // find which name the selected setting points to.
                    items = new cFieldNames() { "name", "hlg_select_value" };
                    var valueDT = new ServerConnectorDataTable(AppParameters.ClientConnector, "hlf_setting", items);
                    await valueDT.GetDataSafeAsync(null, null);

                    // Stays empty when no row belongs to the selected setting, so no entry is ticked by
                    // this comparison.
                    string selectvalue = string.Empty;
                    foreach (var valueRow in valueDT)
                    {
                        if (tmpSetting.Name != null && valueRow["name"].ToString() == tmpSetting.Name.ToString())
                        {
                            selectvalue = valueRow["hlg_select_value"].ToString();
                            break;
                        }
                    }

                    bool found = false;
                    foreach (var setting in settingDT)
                    {
                        // Example: if the selected setting 'A' has select value 'B', row 'B' is
                        // ticked here, and row 'A' is ticked again below by name, so two entries
                        // can be checked.
                        bool isSelected = setting["name"].ToString() == selectvalue;
                        var tmpItem = new MenuItem();
                        tmpItem.IsCheckable = true;
                        tmpItem.Header = setting["description"].ToString();
                        tmpItem.Tag = setting["name"].ToString();
                        tmpItem.IsChecked = isSelected;

                        tmpItem.Click += new RoutedEventHandler(this.MenuItem_Click);
                        ContextMenu.Items.Add(tmpItem);

                        // A name match ticks the entry whatever the select-value comparison gave,
                        // and records that the blank entry need not be ticked.
                        if (tmpSetting.Name != null && tmpSetting.Name.ToString() == setting["name"].ToString())
                        {
                            found = true;
                            tmpItem.IsChecked = true;
                        }
                    }

                    if (!found)
                    {
                        firstItem.IsChecked = true;
                    }
                }

                // The handler is attached after the loop but before the menu opens, so the blank
                // entry responds like the generated ones.
                firstItem.Click += new RoutedEventHandler(this.MenuItem_Click);
                ContextMenu.PlacementTarget = sender as UIElement;
                ContextMenu.IsOpen = true;

            }
            catch (Exception ex)
            {
                // Failures from either server read or from building the menu end here and are
                // shown with this caption.
                Helpers.ExceptionHelper.ShowException(this, ex, "Suche Einstellung");
            }
        }

		/// <summary>
		/// Maps the control's Type to a localized tab title; any type not listed yields null.
		/// </summary>
		private string TypeName {
			get {
				{
					var b = Type;
					if (b == SettingType.TILES) return Strings.FormsBasedBoard_BoardType_TILES;
					if (b == SettingType.DASHBOARDS) return Strings.Dashboard_Tab_Title_Presets;
					if (b == SettingType.VARIABLES) return Strings.Dashboard_Tab_Title_Variables;
					if (b == SettingType.GRID) return Strings.Dashboard_Tab_Title_GridView;
					if (b == SettingType.DETAILVIEW) return Strings.Dashboard_Tab_Title_DetailView;
					if (b == SettingType.FILTERS) return Strings.Dashboard_Tab_Title_Filters;
					if (b == SettingType.DESKTOP_EXTENSIONS) return Strings.Dashboard_Tab_DesktopExtensions;
					if (b == SettingType.REPORTS) return Strings.Dashboard_Tab_Title_Reports;
					if (b == SettingType.PIVOTGRID) return Strings.Dashboard_Tab_Title_PivotGrid;
					if (b == SettingType.EXPRESSION_FIELDS) return Strings.Dashboard_Tab_Title_Expression_Fields;
					if (b == SettingType.SUMMARY_EXTENSIONS) return Strings.Dashboard_Tab_Title_SummaryExtensions;
					return null;
				}
			}
		}

        /// <summary>
        /// Skipped while loading and when no name is set, so the previous SettingsIdentifier stays
        /// in place.
        /// </summary>
        private void DatabaseObjectNameChanged()
        {
            if (this.IsLoading)
            {
                return;
            }
            if (this.DatabaseObjectName == null)
            {
                return;
            }

            this.SettingsIdentifier = ExtendedDataAccessFactory.GetUserSettingsIdentifiers(this.DatabaseObjectName, this.SettingCategory);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            // The header is stored, not the Tag. For generated entries that is the row's
            // description; for the blank first entry it is null.
            var selectedVal = menuItem?.Header != null ? menuItem.Header as string : null;

            var updateVisbilitySettingCl = new Database.cFields();
            updateVisbilitySettingCl.Set("hidden", selectedVal);

            try
            {
                var currentItem = ListBoxSettings.SelectedItem as SettingObjectModel;
                if (currentItem == null) return;

                // The server update runs first, so the model's Hidden changes only if the update
                // does not throw.
                this.DataConnector.UpdateRecord("SETTING_TABLE", currentItem.GUID, updateVisbilitySettingCl);
                currentItem.Hidden = selectedVal;
            }
            catch(Exception ex)
            {
                this.HandleCaughtException(ex, "Error while changing the setting visibility");
            }
        }

        private async void LoadSettingsAsync()
        {
            // Passes true to the reload; because this method is async void, callers cannot await
            // it.
            await ReloadSettingsAsync(true);
        }
    }
}
