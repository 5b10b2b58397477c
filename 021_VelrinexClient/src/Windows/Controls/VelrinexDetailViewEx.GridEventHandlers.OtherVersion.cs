/*
 * Handles three grid-related events of the detail view. Each one logs a debug message, then awaits
 * a refresh, a reload or a detail load, passing it to IAssistant.ExecuteUiAction with the view
 * itself and true. Because each handler is async void, it catches any exception from the awaited
 * work and logs it at error level rather than letting it escape the event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using DevExpress.Xpf.Grid;
using Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDisposable, IDesktopUserControlWithSettings, IDatabaseObjectContainer, ILuaExtensionContainer
    {
        private async void OnAfterDeleteRows()
        {
            ClientLogExtensions.LogDebug(this, "Detail view " + Name + ": refreshing after rows were deleted.", null, nameof(OnAfterDeleteRows));
            // The try is needed because an exception that escapes an async void method is rethrown
            // on the synchronization context instead of reaching a caller.
            try
            {
                await IAssistant.ExecuteUiAction(this, RefreshAsync, true);
            }
            catch (Exception exception)
            {
                ClientLogExtensions.LogException(this, exception, null, true, LogLevel.Error, nameof(OnAfterDeleteRows));
            }
        }
        
        private async void Grid_FocusedRowChanged(object sender, GridAfterRefreshEventArgs e)
        {
            ClientLogExtensions.LogDebug(this, "Detail view " + Name + ": reloading after grid refresh.", null, nameof(Grid_FocusedRowChanged));
            try
            {
                // The lambda captures the event args, so ReloadAsync gets the refresh details when
                // the action runs.
                await IAssistant.ExecuteUiAction(this, () => ReloadAsync(e), true);
            }
            catch (Exception exception)
            {
                ClientLogExtensions.LogException(this, exception, null, true, LogLevel.Error, nameof(Grid_FocusedRowChanged));
            }
            // This message is also written after a caught failure, so it marks the end of the
            // handler, not a successful reload.
            ClientLogExtensions.LogDebug(this, "Detail view " + Name + ": reload after grid refresh finished.", null, nameof(Grid_FocusedRowChanged));
        }
        
        private async void Grid_MouseDoubleClick(object? sender, MouseButtonEventArgs? e)
        {
            ClientLogExtensions.LogDebug(this, "Loading details of the selected row.", null, nameof(Grid_MouseDoubleClick));
            try
            {
                // The nullable sender is passed on unchanged, and the mouse event args are not
                // forwarded.
                await IAssistant.ExecuteUiAction(this, () => LoadDetailsAsync(sender), true);
            }
            catch (Exception exception)
            {
                ClientLogExtensions.LogException(this, exception, null, true, LogLevel.Error, nameof(Grid_MouseDoubleClick));
            }
        }
    }
}
