/*
 * Handles the desktop's preview key-down: once search V2 is on and selection is not locked, it
 * sends plain Enter, Escape, PageUp, PageDown, Up, Down and Insert, and Shift with the four
 * navigation keys, to whatever control is now MainContent. What each key does depends on the
 * runtime type of MainContent (VelrinexGrid, DesktopMenu, VelrinexDashboard or any IDesktop).
 * Longer actions run through CallWithLockIfFree with true. Setting e.Handled marks the key as
 * consumed for WPF routing, and other key combinations pass through untouched.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Represents the Main desktop Control
    /// </summary>
    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, IDisposable, Basics.ISpinningWheelContainer
    {
        /// <summary>
        /// Handles the keyboard navigation and shortcuts of the desktop.
        /// </summary>
        /// <param name="e">The key event arguments</param>
        public async Task ExecuteKeyDownPreviewAsync(KeyEventArgs e)
        {
            // Leaves e untouched when an earlier handler already consumed the key, when search V2
            // is off or when selection is locked, so the key routes on as usual.
            if (e.Handled || !isSearchV2 || isSelectionLocked)
                return;

            // The comparisons below are exact, so Ctrl, Alt or Shift combined with another
            // modifier matches neither branch and is ignored.
            var modifiers = Keyboard.Modifiers;
            if (modifiers == ModifierKeys.None)
            {
                // Keys not listed here leave e.Handled false.
                switch (e.Key)
                {
                    case Key.Enter:
                    {
                        // With no grid as MainContent, Enter is neither acted on nor consumed.
                        var grid = MainContent as VelrinexGrid;
                        if (grid == null)
                            return;
                        if (grid.GridType == GridType.Selection)
                        {
                            await grid.ApplySelectionAsync(false);
                            e.Handled = true;
                        }
                        else if (!IsNavigationLocked && SearchGrid.SelectedRow != null)
                        {
                            // e.Handled stays false on this path, so Enter keeps routing after the
                            // selected row's data is opened with the search box text.
                            await OpenSearchResultAsync(SearchGrid.SelectedRow.Data, SearchBox, false, false);
                        }
                        return;
                    }
                    case Key.Escape:
                    {
                        // Escape is chosen in priority order: a busy menu is waited on, a
                        // dashboard gets its search box cleared and focused, and any other content
                        // is synced; every path consumes the key.
                        var menu = MainContent as DesktopMenu;
                        if (menu != null && menu.IsBusy)
                        {
                            await CallWithLockIfFree(WaitForCompletionAsync, true);
                        }
                        else if (MainContent is VelrinexDashboard)
                        {
                            SearchBox.Text = string.Empty;
                            SearchBox.Focus();
                        }
                        else
                        {
                            await CallWithLockIfFree(SyncAsync, true);
                        }
                        e.Handled = true;
                        return;
                    }
                    case Key.PageUp:
                    {
                        // Plain moves pass false, unlike the Shift branch, which passes true;
                        // content that does not implement IDesktop leaves the key unhandled.
                        if (MainContent is IDesktop desktop)
                        {
                            desktop.MovePageUp(false);
                            e.Handled = true;
                        }
                        return;
                    }
                    case Key.PageDown:
                    {
                        if (MainContent is IDesktop desktop)
                        {
                            desktop.MovePageDown(false);
                            e.Handled = true;
                        }
                        return;
                    }
                    case Key.Up:
                    {
                        if (MainContent is IDesktop desktop)
                        {
                            desktop.MoveUp(false);
                            e.Handled = true;
                        }
                        return;
                    }
                    case Key.Down:
                    {
                        if (MainContent is IDesktop desktop)
                        {
                            desktop.MoveDown(false);
                            e.Handled = true;
                        }
                        return;
                    }
                    case Key.Insert:
                    {
                        // Insert needs a dashboard item for the current content. It then tries up
                        // to three actions in order, each only while the key is still unhandled:
                        // export the selected search rows, insert a new object into a container
                        // element, and finally load the group menu.
                        if (GetDashboardItem(MainContent) == null)
                            return;

                        var searchGrid = SearchGrid;
                        // Export runs only when at least one row is selected, for example
                        // SelectedRowCount 2; with 0 it falls through to the container check.
                        if (searchGrid != null && searchGrid.SelectedRowCount > 0)
                        {
                            await CallWithLockIfFree(ExportAsync, true);
                            e.Handled = true;
                        }

                        // Looks up the dashboard item again; it is known to be non-null from the
                        // check above, and its Element must implement IDatabaseObjectContainer.
                        if (!e.Handled && GetDashboardItem(MainContent).Element is IDatabaseObjectContainer container)
                        {
                            container.InsertNew();
                            e.Handled = true;
                        }

                        if (!e.Handled)
                        {
                            var menu = MainContent as DesktopMenu;
                            var groupItem = menu?.QParent<DesktopGroupItem>();
                            // The group menu is loaded only for an active menu whose parent group
                            // item holds a VelrinexObject; with no menu, groupItem is null and the
                            // test fails.
                            if (groupItem?.Element is VelrinexObject)
                            {
                                await CallWithLockIfFree(() => LoadGroupMenuAsync(menu, groupItem), true);
                                e.Handled = true;
                            }
                        }
                        return;
                    }
                }
            }
            else if (modifiers == ModifierKeys.Shift)
            {
                // Uses break rather than return; the effect is the same because nothing follows
                // the switch.
                switch (e.Key)
                {
                    // Only these four keys react to Shift; any other Shift key is left unhandled.
                    case Key.PageUp:
                        // With Shift, moves are passed true and apply only to grids. The cast to
                        // IDesktop assumes every VelrinexGrid implements it.
                        if (MainContent is VelrinexGrid)
                        {
                            ((IDesktop)MainContent).MovePageUp(true);
                            e.Handled = true;
                        }
                        break;
                    case Key.PageDown:
                        // Content that is not a VelrinexGrid leaves Shift+PageDown unhandled, even
                        // if it implements IDesktop.
                        if (MainContent is VelrinexGrid)
                        {
                            ((IDesktop)MainContent).MovePageDown(true);
                            e.Handled = true;
                        }
                        break;
                    case Key.Up:
                        if (MainContent is VelrinexGrid)
                        {
                            ((IDesktop)MainContent).MoveUp(true);
                            e.Handled = true;
                        }
                        break;
                    case Key.Down:
                        if (MainContent is VelrinexGrid)
                        {
                            ((IDesktop)MainContent).MoveDown(true);
                            e.Handled = true;
                        }
                        break;
                }
            }
        }
    }
}
