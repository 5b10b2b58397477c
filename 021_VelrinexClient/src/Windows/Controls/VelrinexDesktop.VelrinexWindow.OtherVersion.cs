/*
 * Builds the desktop's field-selection side pane from the current layout item and creates window
 * instances for new or edited objects. Both window methods hand the object to
 * VelrinexLayoutItemMapper.CreateVelrinexWindowInstanceAsync with identical arguments. The edit
 * path first logs and shows a localized message when a detail view is supplied.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        /// <summary>
        /// Nothing happens without a layout item; otherwise the pane is either hidden or rebuilt as
        /// a two-row grid, a fixed 24-pixel header row plus a row taking the remaining height.
        /// </summary>
        private async Task LoadFieldSelectionAsync()
        {
            if (this.VelrinexLayoutItem == null)
            {
                return;
            }

            if (!this.VelrinexLayoutItem.ShowFieldSelection)
            {
                // Zero width collapses the column, and clearing drops any pane built by an earlier
                // call.
                this.ColPaneDesigner.Width = new GridLength(0);
                this.PaneDesigner.Children.Clear();
                return;
            }

            var pane = new Grid();
            pane.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
            pane.RowDefinitions.Add(new RowDefinition());

            var label = new Label();
            label.Content = Properties.Resources.FieldSelection;
            label.FontWeight = FontWeights.Bold;
            label.VerticalAlignment = VerticalAlignment.Top;
            label.VerticalContentAlignment = VerticalAlignment.Top;
            pane.Children.Add(label);
            label.SetValue(Grid.RowProperty, 0);

            var mfs = new VelrinexFieldSelection();
            // The control is initialized before it enters the pane, so the pane only appears after
            // initialization has finished.
            await mfs.InitializeAsync(this.VelrinexLayoutItem, null);

            pane.Children.Add(mfs);
            mfs.SetValue(Grid.RowProperty, 1);
            // The pane replaces whatever PaneDesigner held before, so repeated calls keep one pane;
            // the column collapsed when the selection was hidden is opened again.
            this.ColPaneDesigner.Width = GridLength.Auto;
            this.PaneDesigner.Children.Clear();
            this.PaneDesigner.Children.Add(pane);
            // The pane goes into row 1 of PaneDesigner's grid.
            pane.SetValue(Grid.RowProperty, 1);

            mfs.Padding = new Thickness(0);
            mfs.Margin = new Thickness(3, 5, 3, 3);
        }

        public async Task<object> CreateVelrinexWindow(VelrinexObject @object)
        {
            // Empty strings, nulls and false fill every optional argument, the same call
            // EditVelrinexWindow ends with.
            return await VelrinexLayoutItemMapper.CreateVelrinexWindowInstanceAsync(this, @object, string.Empty, string.Empty, null, false, null, false);
        }

        public async Task<object> EditVelrinexWindow(VelrinexObject @object, object myDetailView)
        {
            // A supplied detail view only triggers the logged message and OK box; it is not passed
            // on, and the window is still created.
            if (myDetailView != null)
            {
                string res = LocalizationProvider.Instance.GetResource(207458);
                VelrinexLog.Write(this, res, null, LocalizationProvider.Instance.GetResource(207638));
                VelrinexMessageBox.Show(res, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }

            return await VelrinexLayoutItemMapper.CreateVelrinexWindowInstanceAsync(this, @object, string.Empty, string.Empty, null, false, null, false);
        }
    }
}
