/*
 * Adds three grid handlers: a background layout save, row validation that blocks until an export
 * finishes, and a timer-driven refresh. The save and export both go through ActionQueue.RunAsync.
 * Failures are logged, and validation and refresh failures are also shown in a message box.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Common.Logging;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Forms;
using Newtonsoft.Json;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DesktopExtensions;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexGrid.xaml
/// </summary>
public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
{
    /// <summary>
    /// Because this is async void, an unhandled exception would be rethrown on the dispatcher, so
    /// the catch below is needed.
    /// </summary>
    private async void SaveLayoutInBackground()
    {
        try
        {
            await ActionQueue.RunAsync(SaveLayoutAsync, true);
        }
        catch (Exception ex)
        {
            typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: LogLevel.Error, category: "");
        }
    }

    /// <summary>
    /// Every failure is caught, logged and shown to the user, and the row is marked invalid
    /// before the handler returns to the grid.
    /// </summary>
    private void OnValidateRow(object sender, GridRowValidationEventArgs e)
    {
        LogWriter.Info(this, "", null, "");
        try
        {
            var task = ActionQueue.RunAsync(ExportAsync, true);
            // An already finished task needs no nested loop and falls straight through to
            // GetResult.
            if (!task.IsCompleted)
            {
                // The nested frame keeps the UI thread handling messages while it waits. The
                // continuation runs on the thread pool, so it still fires while this thread sits
                // inside PushFrame, and it ends the frame.
                var frame = new DispatcherFrame();
                task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
            // GetResult rethrows the task's original exception rather than an AggregateException,
            // so ex.Message carries the real cause.
            task.GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            LogWriter.Error(this, "", ex, "");
            VelrinexMessageBox.Show(string.Format(GridResources.ValidationError, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            e.IsValid = false;
        }
        LogWriter.Info(this, "", null, "");
    }

    private async void OnRefreshTimerTick(object sender, EventArgs e)
    {
        // Stopping first keeps another tick from starting while the refresh is awaited. This
        // handler does not restart the timer, even when it returns early.
        refreshTimer.Stop();
        if (ActionQueue.IsBusy)
        {
            return;
        }
        try
        {
            await RefreshAsync(true, true);
        }
        catch (Exception ex)
        {
            LogWriter.Error(this, "", ex, "");
            VelrinexMessageBox.Show(string.Format(GridResources.RefreshError, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }
    }
}
