/*
 * Handles two toolbar clicks of the desktop control: one toggles the filter panel, the other
 * closes the current content. The filter toggle flips the shared IsFilterExpanded flag, then
 * either shows the filter or clears IsFilterActive. The close handler commits pending grid edits
 * when a default-type detail view is shown, and then clears the elements.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Common.Parsing;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent
    {
        private async void ButtonFilter_Click(object sender, RoutedEventArgs e)
        {
            // The flag is flipped first, so the branch below acts on the new state.
            this.IsFilterExpanded = !this.IsFilterExpanded;
            if (this.IsFilterExpanded)
            {
                // The change-filter-type button becomes visible only after the filter has been
                // shown.
                await this.ShowFilterAsync();
                this.ButtonChangeFilterType.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsing the panel also clears the active flag.
                this.IsFilterActive = false;
            }
            // Marking the event handled stops the routed click from bubbling further.
            e.Handled = true;
        }

        private async void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // The pattern match binds dv only when Content is a VelrinexDetailViewEx, and the null
            // check on Grid runs before ActiveGrid is read.
            if (this.Content is VelrinexDetailViewEx dv && dv.Grid != null && dv.ActiveGrid.GridType == VelrinexGridType.Default)
            {
                if (this.DataGrid != null)
                {
                    // Commits are awaited, so they finish before the elements are cleared.
                    await this.DataGrid.CommitChangesAsync();
                }
            }
            // This runs in every case, whether or not a commit happened.
            await this.ClearElements(true, false, false);
        }

    }
}
