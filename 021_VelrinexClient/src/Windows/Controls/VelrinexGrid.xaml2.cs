/*
 * Handles a double-click on the grid by opening a detail view or, when the grid's logic turns that
 * action off, calling SendEmailToRecipent instead. A pending saved-record flag on the master grid
 * consumes one double-click, and the isSettingsLoaded flag makes a click that arrives while one is
 * in progress return early. Detail grids first poll an open detail window until its save finishes,
 * is cancelled, or the poll budget runs out.
 */
using Common.Logging;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer,
        ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async void GridControlGenric_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.LogDebug($"(unreadable){this.Name}(unreadable){this.ObjectName}(unreadable)", null, LogCategory);
            try
            {
                // A set isRecordSaved flag on the master grid makes this click do nothing except
                // clear the flag, so only one click is absorbed.
                if (this.MasterGrid != null && this.MasterGrid.isRecordSaved)
                {
                    this.MasterGrid.isRecordSaved = false;
                    return;
                }
                if (this.isSettingsLoaded)
                {
                    this.LogDebug($"(unreadable){this.Name}(unreadable){this.ObjectName}(unreadable)", null, LogCategory);
                    return;
                }
                // Set before the first await, so a later double-click that runs while this one is
                // suspended sees it and returns at the check above.
                this.isSettingsLoaded = true;
                if (this.GridType == GridType.Detail)
                {
                    VelrinexDetailViewEx detailView = DetailManagementHelper.DetailWindow;
                    if (detailView == null)
                    {
                        this.LogWarning("(unreadable)", null, LogCategory);
                        return;
                    }
                    // Raised here so that the loop below can see it cleared by other code and stop
                    // waiting.
                    detailView.SaveResultFlag = true;
                    // The counter is decremented only after the zero check, so a save that never
                    // ends allows up to 481 delays before giving up.
                    int remainingChecks = 480;
                    while (detailView.IsSaving)
                    {
                        this.LogDebug("(unreadable)", null, LogCategory);
                        await Task.Delay(GridDataControlMinHeight);
                        if (!detailView.SaveResultFlag)
                        {
                            this.LogDebug("(unreadable)", null, LogCategory);
                            return;
                        }
                        if (remainingChecks <= 0)
                        {
                            this.LogWarning("(unreadable)", null, LogCategory);
                            return;
                        }
                        remainingChecks--;
                    }
                }
                // All detail-window changes run inside ExecuteExclusiveAsync, and
                // ConfigureAwait(true) returns the continuations to the captured UI context.
                await DetailManagementHelper.ExecuteExclusiveAsync(async () =>
                {
                    if (this.VelrinexModelObject.VelrinexGridLogic.UseGridDoubleClickAction)
                    {
                        DetailManagementHelper.DetailWindow = new VelrinexDetailViewEx(this, LastDesktopMemento?.LastDetailViewMemento);
                        DetailManagementHelper.OpenDetailView();
                        await DetailManagementHelper.ViewManagementObject.LoadDetailsInUi(GridSelektionsEvents.EventScope.DetailView).ConfigureAwait(true);
                    }
                    else if (!this.VelrinexModelObject.VelrinexGridLogic.UseGridDoubleClickAction)
                    {
                        // A synthetic left-button event args with timestamp 1 stands in for a real
                        // mouse event.
                        await this.SendEmailToRecipent(new MouseButtonEventArgs(InputManager.Current.PrimaryMouseDevice, 1, MouseButton.Left)).ConfigureAwait(true);
                    }
                }, true);
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(this, ex, null, true, LogLevel.Error);
            }
            finally
            {
                // Runs on every exit path, including the early returns above, so the flag is
                // cleared after each click.
                this.isSettingsLoaded = false;
            }
        }
    }
}
