/*
 * Row double-click and drag-drop handlers run LoadRowsAsync or DropAsync through the grid's
 * Dispatcher and await it, logging any exception at Error level with a message shown.
 */
using Common.Logging;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Windows;

namespace Velrinex.Client.Windows.Controls;

#region "Row display"

public partial class VelrinexGrid
{
    /// <summary>
    /// An exception escaping an async void method reaches no caller, so the catch below is where
    /// failures get reported.
    /// </summary>
    protected virtual async void OnRowDoubleClick(RowEventArgs e)
    {
        try
        {
            await Dispatcher.InvokeTaskAsync(() => LoadRowsAsync(e), true);
        }
        catch (Exception ex)
        {
            this.Log(ex, source: null, showMessage: true, level: LogLevel.Error, category: "OnRowDoubleClick");
        }
    }
}
#endregion

#region "Drag and Drop"
public partial class VelrinexGrid
{
    private async void OnTableViewDrop(object sender, DragEventArgs e)
    {
        try
        {
            // The entry is written before the drop runs, so it exists even if DropAsync fails.
            LogWriter.Write(this, "BeforeDrop", null, "OnTableViewDrop");
            await Dispatcher.InvokeTaskAsync(() => DropAsync(e), true);
        }
        catch (Exception ex)
        {
            typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: LogLevel.Error, category: "OnTableViewDrop");
        }
    }
}
#endregion
