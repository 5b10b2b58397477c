/*
 * Switches the desktop to one element already held in GridDesktop and brings the surrounding
 * controls in line with it. The method resets pending dashboard variables, optionally caches the
 * current element, and calls ActivateElementAsync with null before walking the children, so only
 * the matching child is activated. From then on most decisions read MainContent rather than the
 * argument: navigation and close buttons, search state, the design button, grid layout and filter,
 * tab history and the breadcrumb. DashboardVariablesPending is cleared on every non-null call and
 * set again only in the variable branch below.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
        /// <summary>
        /// Shows one child of GridDesktop and hides the rest, then refits the toolbar, search and
        /// breadcrumb to the type of the new MainContent. A null element returns before any state
        /// changes.
        /// </summary>
        private async Task ShowElementAsync(UIElement element, bool bPushBackward, bool cacheActiveElement)
        {
            if (element == null) return;

            if (DashboardVariablesPending) DashboardVariablesPending = false;

            // Caching happens before the null activation and before any visibility change, so it
            // still sees the element that was showing.
            if (cacheActiveElement) CacheActiveElement();

            // Passing null first means whatever ActivateElementAsync does with the previous
            // element is done before the loop hides it.
            await ActivateElementAsync(null, bPushBackward, cacheActiveElement);

            // Each child is either shown and enabled or hidden and disabled. If the element is not
            // among the children, every child ends up hidden and ActivateElementAsync never
            // receives a child.
            foreach (UIElement child in GridDesktop.Children)
            {
                if (child.Equals(element))
                {
                    child.Visibility = Visibility.Visible;
                    child.IsEnabled = true;
                    await ActivateElementAsync(child, bPushBackward, cacheActiveElement);
                }
                else
                {
                    child.IsEnabled = false;
                    child.Visibility = Visibility.Hidden;
                }
            }

            ViewModel.ActiveContent.Content = MainContent;

            // The check uses MainContent, but the variables are taken from the element that was
            // passed in.
            if (GetDesktopElement(MainContent) != null)
            {
                var desktopElement = GetDesktopElement(element);

                if (desktopElement?.Variables != null)
                {
                    var variables = desktopElement.Variables;
                    // Clear followed by AddRange replaces the shared list rather than appending to
                    // it. For example, three variables on a DesktopMenu leave the list empty and
                    // the pending flag true. An empty list leaves the flag false, as it was reset
                    // at the top.
                    DashboardVariables.Clear();
                    DashboardVariables.AddRange(variables);

                    // Only VelrinexGrid and PivotGrid take the carried-over variables here; for
                    // any other view with at least one variable the list is cleared again and
                    // DashboardVariablesPending records that they still have to be applied.
                    if (variables.Count > 0 && !(element is VelrinexGrid) &&
                        !(element is Velrinex.Client.Windows.Controls.PivotGrid.PivotGrid))
                    {
                        DashboardVariablesPending = true;
                        DashboardVariables.Clear();
                    }

                    // Buttons and extensions are loaded only when the desktop element has a
                    // non-null variable list.
                    await LoadVisibleButtonsAndExtensions(element);
                }

                if (desktopElement?.DesktopExtensions != null && desktopElement.DesktopExtensions.Any())
                    RestoreDesktopExtensions(element);
            }

            // Listeners and the plugin connector are notified only when a change handler is
            // registered.
            if (_changedHandler != null)
            {
                _changedHandler.Invoke(this, EventArgs.Empty);
                await Connector.DoPluginEvent(this, this, "");
            }

            if (IsFilterBarVisible)
            {
                ButtonChangeFilterType.Visibility = SearchFilter != null ? Visibility.Visible : Visibility.Collapsed;

                // && binds tighter than ||, so the close button is hidden for the start menu or
                // any dashboard. This value survives only when none of the branches below sets
                // ButtonClose again.
                ButtonClose.Visibility =
                    MainContent is DesktopMenu && (MainContent as DesktopMenu).IsStartDesktopMenu || MainContent is VelrinexDashboard
                        ? Visibility.Collapsed
                        : Visibility.Visible;
            }

            // The order of these branches matters: a VelrinexDashboard that also implements
            // IDesktopUserControlV2 must fall through to the third branch and lose its navigation
            // buttons.
            if (MainContent is IDesktopUserControl ||
                MainContent is IDesktopUserControlV2 && !(MainContent is VelrinexDashboard) ||
                MainContent is VelrinexDetailViewEx || MainContent is VelrinexDashboardOld)
            {
                ButtonBackV2.Visibility = Visibility.Visible;
                ButtonForwardV2.Visibility = Visibility.Visible;
                ButtonHomeV2.Visibility = Visibility.Visible;
                ButtonClose.Visibility = Visibility.Visible;
            }
            else if (MainContent is VelrinexEMail)
            {
                ButtonClose.Visibility = Visibility.Visible;
                ViewModel.MailState.Account = (MainContent as VelrinexEMail).Account;
            }
            else if (MainContent is DesktopMenu || MainContent is VelrinexDashboard)
            {
                // For a VelrinexDashboard, the back button collapsed here is shown again in the
                // search chain below. The net result is that back is visible while forward, home
                // and close stay collapsed.
                ButtonBackV2.Visibility = Visibility.Collapsed;
                ButtonForwardV2.Visibility = Visibility.Collapsed;
                ButtonHomeV2.Visibility = Visibility.Collapsed;
                ButtonClose.Visibility = Visibility.Collapsed;
            }

            // The tab close button copies the final close-button state. A VelrinexGrid overrides
            // it again further down.
            ButtonCloseDesktopTab.Visibility = ButtonClose.Visibility;
            BreadCrumb.Visibility = Visibility.Visible;

            // VelrinexDashboard is tested before IDesktopUserControlV2, so a dashboard keeps
            // search enabled and its design button visible.
            if (MainContent is VelrinexEMail)
            {
                IsSearchEnabled = false;
            }
            else if (MainContent is VelrinexDashboard)
            {
                IsSearchEnabled = true;
                ButtonDesign.Visibility = Visibility.Visible;
                ButtonBackV2.Visibility = Visibility.Visible;
            }
            else if (MainContent is VelrinexLLViewer)
            {
                IsSearchEnabled = false;
            }
            else if (MainContent is VelrinexXPSViewer)
            {
                BreadCrumb.Visibility = Visibility.Collapsed;
                IsSearchEnabled = false;
            }
            else if (MainContent is IDesktopUserControl)
            {
                IsSearchEnabled = false;
            }
            else if (MainContent is IDesktopUserControlV2)
            {
                IsSearchEnabled = false;
                ButtonDesign.Visibility = Visibility.Collapsed;
            }
            else if (MainContent is VelrinexDetailViewEx detailView)
            {
                IsSearchEnabled = false;
                ButtonDesign.Visibility = Visibility.Visible;
                // Layout and debug information are loaded before RefreshAsync, so the refresh runs
                // on the restored layout.
                await LoadLayout(detailView);
                await UpdateDebugInformationAsync(null, false);
                await (MainContent as VelrinexDetailViewEx).RefreshAsync();
            }
            else
            {
                // Report grids switch search off. Every other content not matched above enables
                // search and optionally resets the search box, and only grids show the design
                // button.
                var reportGrid = MainContent as VelrinexGrid;
                if (reportGrid != null && reportGrid.GridType == GridType.Report)
                {
                    IsSearchEnabled = false;
                }
                else
                {
                    if (ResetSearchOnChange) SearchBox.EditValue = null;
                    IsSearchEnabled = true;
                    ButtonDesign.Visibility = MainContent is VelrinexGrid ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            var activeGrid = MainContent as VelrinexGrid;
            if (activeGrid != null)
            {
                ButtonCloseDesktopTab.Visibility = Visibility.Visible;
                // The filter is marked inactive first and is re-enabled below only when a saved
                // filter applies.
                SearchFilter.IsFilterActive = false;

                // Initialisation runs only for an empty ObjectName; a null name does not match
                // this comparison.
                if (activeGrid.ObjectName == string.Empty)
                    await activeGrid.InitializeAsync();

                await LoadLayout(activeGrid);
                await UpdateDebugInformationAsync(null, false);

                // A grid with its own CurrentFilter and a saved filter reactivates it. Otherwise
                // the current filter text is applied to the grid.
                if ((MainContent as VelrinexGrid).CurrentFilter != null && SearchFilter.HasSavedFilter)
                    SearchFilter.IsFilterActive = true;
                else
                    ApplyFilter(SearchFilter, SearchFilter.FilterText);

                // A non-empty original filter text overwrites whatever the search box held.
                if (!string.IsNullOrEmpty(activeGrid.OriginalFiltertext))
                    SearchBox.Text = activeGrid.OriginalFiltertext;
            }

            // Tabs are recorded only for navigation that asks to be pushed onto the history.
            if (bPushBackward) AddTab(MainContent);

            if (MainContent is DesktopMenu && (MainContent as DesktopMenu).IsStartDesktopMenu)
                await (MainContent as DesktopMenu).LoadAsync();

            // The first assignment is overwritten two lines later, so the V2 search panel always
            // ends Visible while the old search row collapses to zero height.
            StackPanelSearchBoxV2.Visibility = SearchBox.Visibility;
            RowSearchBox.Height = new GridLength(0);
            StackPanelSearchBoxV2.Visibility = Visibility.Visible;
            RefreshBreadCrumbTitle();

            // The count includes hidden DesktopMenu children, not only the one on display.
            var menuCount = GridDesktop.Children.OfType<DesktopMenu>().Count();
            // UpdateMenuVisibility runs only when this is the only DesktopMenu open and it is not
            // the start menu.
            if (MainContent is DesktopMenu && menuCount == 1 && !(MainContent as DesktopMenu).IsStartDesktopMenu)
                UpdateMenuVisibility();

            UpdateTitle();
            RefreshActionButton();

            (MainContent as HierarchicalObjectManager)?.LoadAsync();

            // Only LuaContainer content hides the grid search field.
            GridSearchField.Visibility = MainContent is Velrinex.Client.Windows.Controls.LuaContainer.LuaContainer
                ? Visibility.Collapsed
                : Visibility.Visible;
        }
    }
}
