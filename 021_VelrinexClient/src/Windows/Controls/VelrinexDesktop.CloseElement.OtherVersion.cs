/*
 * Closes the desktop's active element one step at a time, and what "close" means depends on the
 * element's type. Dashboards only leave edit mode, and Lua containers are stopped or re-invoked.
 * Detail views and dialog-hosted grids may refresh, hand off to a close handler, or veto the
 * close. Otherwise the history in ExtraElements is walked backwards, recursing while
 * closeAllElements is set. At index zero the desktop raises its close event and then restores
 * focus or closes its host.
 */
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;


public partial class VelrinexDesktop : UserControl, IWpfParent, IParent
{
    #region Close / CloseElement
    /// <summary>
    /// Returns true only from the BackAndForwardIndex == 0 branch; every other branch returns false
    /// even when it acted.
    /// </summary>
    private async Task<bool> CloseElement(bool jumpToParentTab = true, bool closeAllElements = false, bool refreshParentData = false)
    {
        this.Log($"VelrinexDesktop.CloseElement - jumpToParentTab: '{jumpToParentTab}', closeAllElements: '{closeAllElements}'", null, null, nameof(CloseElement));

        bool closed = false;
        bool canClose = true;

        if (ActiveElement is VelrinexDashboard dashboard)
        {
            if (dashboard.IsInEditMode)
            {
                await dashboard.LeaveEditModeAsync();
            }
            // A dashboard is never closed here; false comes back whether or not edit mode was
            // left.
            return closed;
        }

        if (ActiveElement is LuaContainer.LuaContainer code)
        {
            if (code.IsRunning)
            {
                // A first call on a running container only stops it; a later call reaches
                // InvokeLuaCode.
                code.Stop();
                return closed;
            }

            await InvokeLuaCode(code, false, true);
            return closed;
        }

        VelrinexDetailViewEx? detailView = ActiveElement as VelrinexDetailViewEx;
        if (detailView != null && detailView.Connector != null)
        {
            VelrinexGrid? detailGrid = detailView.gridDetail;
            if (detailGrid != null && detailGrid.GridType == GridType.Normal && DataGrid != null)
            {
                // The main DataGrid is refreshed before a normal-type detail grid closes, even if
                // the close is later vetoed.
                await DataGrid.RefreshAsync(false);
            }

            if (detailView.IsOpenedInDialog && closeElementHandler != null)
            {
                closeElementHandler(ActiveElement, new RoutedEventArgs());
                return closed;
            }

            VelrinexGrid? grid = detailView.gridDetail;
            if (grid != null)
            {
                // The grid is flagged as closing before CanCloseAsync runs, so the flag stays set
                // if the close is refused.
                grid.IsClosing = true;
            }

            canClose = await detailView.CanCloseAsync();
        }

        if (ActiveElement is VelrinexGrid activeGrid && activeGrid.ParentControl != null)
        {
            if (activeGrid.IsOpenedInDialog && closeElementHandler != null)
            {
                closeElementHandler(activeGrid, new RoutedEventArgs());
                return closed;
            }

            if (activeGrid.GridType == GridType.Selection || activeGrid.GridType == GridType.MultiSelection)
            {
                // Selection grids set the desktop's own IsClosing flag, not the grid's.
                IsClosing = true;
            }
        }

        if (!canClose)
        {
            // A false result from CanCloseAsync stops here, before any history navigation.
            return closed;
        }

        if (ActiveElement is DesktopMenu menu && menu.CanGoBack)
        {
            this.BackAndForwardIndex--;
            // BackAndForwardIndex is decremented before indexing, so a count of 3 activates
            // ExtraElements[2].
            await ActivateElement(ExtraElements[this.BackAndForwardIndex], false);
            return closed;
        }

        if (this.BackAndForwardIndex > 0)
        {
            UIElement previousElement = ExtraElements[this.BackAndForwardIndex - 1];
            // An app link as the previous entry reloads the child element instead of switching
            // back to it.
            if (previousElement is AppLinkUIElement)
            {
                await ChildElement.ReloadAsync();
                return closed;
            }

            bool switched = await ChangeElement(ActiveElement, previousElement, false, true, refreshParentData);
            // Without jumpToParentTab, history resets to zero when the newly active element has no
            // parent element.
            if (switched && !jumpToParentTab && FindParentElement(ActiveElement) == null)
            {
                this.BackAndForwardIndex = 0;
            }

            if (this.BackAndForwardIndex >= 0 & closeAllElements & switched)
            {
                // Recursion happens only after a successful switch, and nested calls pass
                // refreshParentData as false.
                closed = await CloseElement(jumpToParentTab, closeAllElements, false);
            }

            return closed;
        }

        if (this.BackAndForwardIndex == 0)
        {
            closed = true;

            CloseDesktopEventHandler? closeEvent = this.closeDesktopHandler;
            if (closeEvent != null)
            {
                // The flag passed is true when a parent-tab jump was requested or the desktop is
                // embedded.
                closeEvent(this, new CloseDesktopEventArgs(this, jumpToParentTab || IsEmbedded));
            }

            // A stored focus target wins; an embedded desktop without one keeps its host open.
            if (FocusTarget != null)
            {
                ParentHost.RestoreFocus(FocusTarget);
            }
            else if (!IsEmbedded)
            {
                ParentHost.Close();
            }
        }

        return closed;
    }
    #endregion

}
