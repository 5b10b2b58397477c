/*
 * Handles three desktop events: a tile double-click, a close request and a detail-view request.
 * Each handler is async void, so it catches its own exceptions rather than letting them escape.
 * The close and detail-view handlers run their synchronous work inside a lambda passed to
 * DoShowLoading.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;
using Common.Logging;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaction logic for VelrinexDesktop.xaml
/// </summary>
public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
    #region Events

    public async void Desktop_OnTileDoubleClick(object? sender, EventArgs e)
    {
        try
        {
            // Steps run in order: prepare, await the refresh, then notify listeners. An exception
            // in any step skips the later ones.
            PrepareActiveControl();
            await RefreshActiveControlAsync();
            activeControlChangedHandler?.Invoke(sender, e);
        }
        catch (Exception ex)
        {
            this.HandleException(ex, null, true, LogLevel.Error);
        }
    }

    public async void OnCloseMe(object? sender, CloseMeEventArgs e)
    {
        this.LogDebug("Closing the desktop", null);
        // The stopwatch starts only inside the lambda, so the logged time covers just the close
        // work. If the lambda never runs, 0 ms is logged.
        var stopwatch = new Stopwatch();
        try
        {
            await DoShowLoading(this, () =>
            {
                stopwatch.Start();
                CloseMe(e.OpenNewMe);
                // CloseMe runs synchronously; the completed task only satisfies the lambda's
                // return type.
                return Task.CompletedTask;
            }, true);
        }
        catch (Exception ex)
        {
            this.LogError(ex);
        }
        finally
        {
            stopwatch.Stop();
            this.LogDebug($"Closing the desktop took {stopwatch.ElapsedMilliseconds} ms", null);
        }
    }

    public async void OnOpenDetailView(object sender, DetailViewEventArgs e)
    {
        this.LogDebug("Opening the detail view", null);
        try
        {
            await DoShowLoading(this, () =>
            {
                OpenDetailView(e.DataRow, e.StartMode);
                return Task.CompletedTask;
            }, true);
        }
        catch (Exception ex)
        {
            this.HandleException(ex, null, true, LogLevel.Error);
        }
        // This sits after the try/catch, so it is logged even when opening failed.
        this.LogDebug("Detail view opened", null);
    }

    #endregion
}
