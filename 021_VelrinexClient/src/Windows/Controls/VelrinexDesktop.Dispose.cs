/*
 * Tears down the desktop control and switches the search row and filter-type button on or off.
 * Dispose releases resources in this order: extra elements, the refresh timer, disposable child
 * elements, the action menu, disposable children of the desktop grid, and the data grid with its
 * event subscriptions. It then drops references to panes and grids and detaches static and
 * registered handlers. ShowFilterType keeps the search box visibility in step with the active
 * grid's FullTextSearchShow flag and expands the search row when asked. CollapseSearchBox shrinks
 * that row to zero height.
 */
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        public void Dispose()
        {
            ExtraElements.Clear();

            // The timer is stopped and its Tick handler removed before the reference is dropped,
            // so it no longer calls TimerRefreshGrid_Tick on a disposed control.
            if (refreshTimer != null)
            {
                refreshTimer.Stop();
                refreshTimer.Tick -= TimerRefreshGrid_Tick;
                refreshTimer = null;
            }

            // Only children that implement IDisposable are disposed, but the whole list is cleared
            // afterwards.
            foreach (var element in ChildElements)
            {
                if (element is IDisposable disposable)
                    disposable.Dispose();
            }

            ChildElements.Clear();

            if (actionMenu != null)
            {
                actionMenu.Dispose();
                actionMenu = null;
            }

            if (GridDesktop != null)
            {
                foreach (var details in this.GridDesktop.Children)
                {
                    if (details is IDisposable disposable)
                        disposable.Dispose();
                }

                GridDesktop = null;
            }

            // Each handler is unsubscribed before DataGrid.Dispose, so the grid keeps no delegates
            // that point back into this control.
            if (DataGrid != null)
            {
                DataGrid.Loaded -= OnViewLoaded;
                DataGrid.ShowDetailRecord -= MyGrid_ShowDetailRecord;
                DataGrid.NewDetailRecord -= MyGrid_NewDetailRecord;
                DataGrid.CloseMe -= MyGrid_CloseMe;
                DataGrid.UcMouseDoubleClick -= HandleUnloadAsync;
                DataGrid.DataSourceChanged -= HandleDesktopLoaded;
                DataGrid.Dispose();
                DataGrid = null;
            }

            if (DataGrid != null)
            {
                foreach (var details in this.DataGrid.Children)
                {
                    if (details is IDisposable disposable)
                        disposable.Dispose();
                }

                DataGrid = null;
            }

            GridTextInput = null;
            GridVariables = null;

            ColPaneSettingTypes = null;
            ColPaneDesigner = null;

            PaneSettingTypes = null;
            PaneDesigner = null;

            backgroundGrid = null;

            // StartApp is detached so the button bar no longer calls OnStartAppRequested on this
            // instance.
            ButtonBarStatic.StartApp -= OnStartAppRequested;

            eventBindingRegister.RemoveAllHandlers();
        }

        public void ShowFilterType(bool value)
        {
            if (ActiveGrid != null)
            {
                // The search text box is shown or hidden only when the requested state differs
                // from the current grid's state and the content is a VelrinexGrid.
                if (ActiveGrid.FullTextSearchShow != value && MainContent is VelrinexGrid)
                {
                    // The outer check ensures the old flag equals !value. For example, value true
                    // with the flag false shows and focuses the box, and value false with the flag
                    // true collapses it.
                    if (!ActiveGrid.FullTextSearchShow)
                    {
                        TextBoxSearch.Visibility = Visibility.Visible;
                        SearchBox?.Focus();
                    }
                    else
                    {
                        TextBoxSearch.Visibility = Visibility.Collapsed;
                    }
                }

                // The flag is stored whether or not MainContent is a VelrinexGrid.
                ActiveGrid.FullTextSearchShow = value;
            }

            // Only true changes the row, to auto height with a 44-unit minimum. False leaves the
            // row height unchanged, and CollapseSearchBox sets it to zero.
            if (value)
            {
                RowSearchBox.Height = GridLength.Auto;
                RowSearchBox.MinHeight = 44;
            }

            UpdateLayout();
        }

        public void ShowButtonChangeFilterType(bool value)
        {
            ButtonChangeFilterType.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        private void CollapseSearchBox()
        {
            // Height and MinHeight are both zeroed so that the row takes no space.
            RowSearchBox.Height = new GridLength(0);
            RowSearchBox.MinHeight = 0;
            this.StackPanelSearchBoxV2.Visibility = Visibility.Visible;
        }

        public async Task SelectDesign()
        {

        }
    }
}
