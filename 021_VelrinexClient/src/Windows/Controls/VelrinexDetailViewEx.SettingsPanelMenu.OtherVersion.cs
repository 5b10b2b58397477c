/*
 * Picks which settings surface a detail view shows while design mode is on. The load method first
 * resets the ribbon, menu and back button. It then branches. An active grid gets its own settings
 * panel and the menu is hidden. Otherwise the detail settings are bound to the current entries and
 * localized texts. When field design is active, the view switches to a field tree and a
 * child-object list instead. Returning to the menu reruns the same load, so what is shown is
 * rebuilt from the current mode flags.
 */
#region Using Directives

using DevExpress.Xpf;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings,
        ILuaExtensionContainer
    {
        #region Public Methods

        /// <summary>
        /// Does nothing unless design mode is active. When a VelrinexGrid is the active control,
        /// only the grid settings panel is shown. Otherwise the detail settings are shown, and the
        /// field editor is added only when field design is also active.
        /// </summary>
        public async Task LoadVelrinexDatabaseObjectContainer()
        {
            // Outside design mode nothing is touched, so every panel keeps the visibility it had
            // before.
            if(!this.IsDesignModeActive)
                return;

            // The back button is hidden up front, and only the field design branch shows it again.
            this.btnBackToMainMenu.Visibility = Visibility.Collapsed;
            // A new ribbon is built on each call from the current connector table and detail view,
            // replacing any earlier one.
            this.CurrentDesignModeRibbon = new DesignModeRibbon
                                           {
                                               DatabaseObject = this.ConnectorDataTable,
                                               DetailView = this.DetailViewEx
                                           };
            // The menu is visible by default, and the grid branch collapses it again.
            this.spMenu.Visibility = Visibility.Visible;

            // The grid check comes before the detail setup, so with a grid active none of the
            // detail bindings below are refreshed.
            var grid = this.ActiveControl as VelrinexGrid;
            if(grid != null)
            {
                // Grid settings are loaded before the panel becomes visible, so it appears already
                // filled with that grid's values.
                await this.CcGridSettingsContent.LoadGridSettings(grid);
                this.CcGridSettingsContent.Visibility = Visibility.Visible;
                this.DetailViewExSettingsContent.Visibility = Visibility.Collapsed;
                this.spMenu.Visibility = Visibility.Collapsed;
                return;
            }

            this.SelectionDetailView.DatabaseObject = this.DetailViewEx.DatabaseObject;
            this.SelectionDetailView.SelectedDescription =
                this.DetailViewEx.DatabaseObject.GetDescription(this.DetailViewEx.DatabaseObjectDescription);
            this.CcGridSettingsContent.Visibility = Visibility.Collapsed;
            this.DetailViewExSettingsContent.Visibility = Visibility.Visible;
            // Icon visibility comes from the settings' icon entries, while button visibility uses
            // this control's own Entries.
            this.IconsVisibilityTab.ItemsSource = this.Settings.IconEntries;
            this.ButtonsVisibilityTab.ItemsSource = this.Entries;
            this.SwitchToDesignMode.Content = TextResources.SwitchToNormalMode;
            this.FelderTextBlock.Text = TextResources.Fields;
            this.FieldsTabItem.Header = TextResources.FieldsTab;
            this.ObjectsTabItem.Header = TextResources.ObjectsTab;

            // Without field design, the detail settings remain the visible panel and the field
            // editor stays collapsed.
            if(!this.IsFieldDesignActive)
            {
                this.DesignModeEditor.Visibility = Visibility.Collapsed;
                return;
            }

            // In field design the editor takes the place of the detail settings, and the back
            // button leads back through a reload of this method.
            this.btnBackToMainMenu.Visibility = Visibility.Visible;
            this.DetailViewExSettingsContent.Visibility = Visibility.Collapsed;
            this.FieldTreeView.ShowCheckBoxes = false;
            this.FieldTreeView.DatabaseObject = this.DetailViewEx.DatabaseObject;
            this.FieldTreeView.DatabaseObjectDescription = this.DetailViewEx.DatabaseObjectDescription;

            // A null or empty result hides the Objects tab, leaving only the fields tab. Two
            // children, for example, yield a two-item list.
            var childObjects = await this.DetailViewEx.DatabaseObject.GetChildObjectsAsync(
                                   this.DetailViewEx.DatabaseObjectDescription);
            if(childObjects != null && childObjects.Count > 0)
            {
                // Each entry is copied into a new key-value pair and collected into a list, so the
                // list box gets a fixed snapshot instead of a lazy query.
                this.ChildObjectsListBox.ItemsSource = childObjects.Select(x => new KeyValuePair<string, object>(x.Key, x
                                                                                  .Value))
                                                                   .ToList();
                this.ObjectsTabItem.Visibility = Visibility.Visible;
            }
            else
                this.ObjectsTabItem.Visibility = Visibility.Collapsed;

            // The editor is shown only after its tree and tabs are configured.
            this.DesignModeEditor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Leaves an editor opened in the settings area (an extension or grid settings) and shows
        /// the settings' main menu again, which LoadVelrinexDatabaseObjectContainer builds with the
        /// back button hidden.
        /// </summary>
        private async Task BackToMainMenu(RoutedEventArgs e)
        {
            // If design mode was switched off in the meantime, this reload returns without
            // changing any panel.
            await this.LoadVelrinexDatabaseObjectContainer();
        }

        #endregion
    }
}
