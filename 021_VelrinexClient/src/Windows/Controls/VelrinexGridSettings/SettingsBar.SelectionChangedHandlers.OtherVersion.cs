/*
 * Switches the grid's hierarchy mode from two list selections, with VelrinexGrid and
 * lbDetailObjects as shared state. The settings list index is compared with pendingCount,
 * initState and loadState to pick flat, tree or detail loading. Choosing a detail object then puts
 * the grid in master-detail mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Common.Logging;
using static Velrinex.Client.Common.Logging.Logger;
using Newtonsoft.Json;
using static Velrinex.Client.Common.Core.CoreEnums;
using System.Windows.Controls.Primitives;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    /// <summary>
    /// SettingsBar.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsBar
    {
        #region Methods & Functions
        private async void OnDetailSelectionChangedAsync(object sender, SelectionChangedEventArgs e) {
            // A negative index means nothing is selected, so the grid is left unchanged.
            if (lbDetailObjects.SelectedIndex < 0) return;
            // The reset runs before the cast check, so an item that is not a detail object clears
            // the grid's detail object without changing the hierarchy.
            VelrinexGrid.ResetDetailObject();
            Database.cChildDatabaseObject obj = lbDetailObjects.Items[lbDetailObjects.SelectedIndex] as Database.cChildDatabaseObject;
            if (obj == null) return;
            // The detail object is set first, then the hierarchy switches to MasterDetail.
            VelrinexGrid.SetDetailObject(obj);
            await VelrinexGrid.SetHierarchyTypeAsync(GridHierarchyType.MasterDetail);
        }

        private async void OnSettings_ComboBoxSelectedIndexChanged(object sender, SelectionChangedEventArgs e) {
            int index = (sender as ListBox).SelectedIndex;
            // The detail list is hidden on every choice; an index matching no field only hides it.
            lbDetailObjects.Visibility = Visibility.Collapsed;
            if (index == pendingCount) {
                await VelrinexGrid.SetHierarchyTypeAsync(GridHierarchyType.Flat);
            }
            else if (index == initState) {
                await VelrinexGrid.SetHierarchyTypeAsync(GridHierarchyType.TreeView);
            }
            else if (index == loadState) {
                await LoadDetailObjectsAsync();
                // Removing before adding keeps one subscription when the loading choice is picked
                // again, so one selection does not fire the handler several times.
                lbDetailObjects.SelectionChanged -= OnDetailSelectionChangedAsync;
                lbDetailObjects.SelectionChanged += OnDetailSelectionChangedAsync;
            }
        }
        #endregion
    }
}
