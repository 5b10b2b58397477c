/*
 * Handles a preview double-click on the grid. In detail mode it shows the detail view and runs a
 * load through the desktop; otherwise it logs and refreshes any selected object, clears the
 * selected detail and opens the selection. A detail view that is active while focus isn't locked
 * gives focus to the selected table view. A second phase copies Alt-based modifier combinations
 * into flags on the shared handler object and runs the row-click handler unless the desktop is
 * busy. Each phase logs its own errors, so a failure in the first still lets the second run.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {

        private async void OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // One handler object serves both phases, and its Grid is set before any delegate runs.
            var handlers = new GridInputHandlers();
            handlers.Grid = this;
            this.DebugLog(string.Format("OnPreviewMouseDoubleClick: {0}", Name));

            try
            {
                if (IsDetailMode)
                {
                    this.DebugLog("OnPreviewMouseDoubleClick: detail mode");
                    DetailViewHost.ShowDetail(this);
                    // Marks the event as handled for later WPF handlers on the route.
                    e.Handled = true;
                    await Desktop.ExecuteAsync(handlers.RunLoadAsync, true);
                }
                else
                {
                    if (SelectedObject != null)
                        await Desktop.ExecuteAsync(handlers.LogAndRefreshAsync, true);

                    // The selected detail is cleared before OpenObject, which still receives the
                    // current SelectedObject.
                    SetSelectedDetail(null);
                    Desktop?.OpenObject(SelectedObject, this);
                }

                if (Desktop?.ActiveDetailViewEx != null && !IsFocusLocked)
                    GetSelectedTableView().Focus();
            }
            catch (Exception ex)
            {
                this.Error("VelrinexGrid.OnPreviewMouseDoubleClick", ex);
            }

            // The second phase runs only when ClickCount is exactly 1.
            if (e.ClickCount != 1)
                return;

            // The comparisons are exact, so Alt+Ctrl sets only HasPendingSave and not
            // HasPendingLoad.
            handlers.HasPendingLoad = Keyboard.Modifiers == ModifierKeys.Alt;
            handlers.HasPendingSave = Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control);
            handlers.HasPendingRefresh = Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Shift);

            // With no monitored grid and none of the three combinations held, there is nothing for
            // the row-click handler to do.
            if (MonitoredGrid == null && !handlers.HasPendingLoad && !handlers.HasPendingSave && !handlers.HasPendingRefresh)
                return;

            try
            {
                // A busy desktop skips the row-click handler for this click.
                if (Desktop.IsBusy)
                {
                    this.Info("OnPreviewMouseDoubleClick: desktop is busy");
                    return;
                }

                await Desktop.ExecuteAsync(handlers.HandleRowClickAsync, true);
            }
            catch (Exception ex)
            {
                this.Error("VelrinexGrid.OnPreviewMouseDoubleClick", ex);
            }
        }
    }
}
