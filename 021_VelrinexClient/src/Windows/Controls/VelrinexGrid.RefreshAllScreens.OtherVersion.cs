/*
 * Loads and refreshes the grid's data and layouts. LoadGridData stops early when file1 is null or
 * its settings refuse loading, and otherwise awaits a background data update. RefreshDataAsync
 * passes the current keep-selection value on to RefreshGridAsync. RefreshAllScreensLocallyAsync
 * reloads layouts with isDataBound set, then raises the after-refresh event.
 */
using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainerBase, Velrinex.Forms.IDesktop, System.IDisposable, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainerCore, Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement, Velrinex.Client.Windows.Controls.Classes.IReportUIGrid, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Being async void, this cannot be awaited, so callers continue once it reaches its first
        /// await.
        /// </summary>
        private async void LoadGridData()
        {
            if (file1 == null)
            {
                return;
            }
            if (!file1.Settings.CanLoad(this))
            {
                return;
            }
            await UpdateBackgroundData();
        }
        private async System.Threading.Tasks.Task RefreshDataAsync(bool forceRefresh = false, bool setColumns = true)
        {
            await RefreshGridAsync(forceRefresh, GetKeepSelection(false), setColumns, true);
        }
        public async System.Threading.Tasks.Task RefreshAllScreensLocallyAsync()
        {
            try
            {
                // The flag stays true for the whole reload, and the finally block resets it even
                // when the fallback reload throws.
                isDataBound = true;
                try
                {
                    // The layout is loaded once with a null id, then again with the current
                    // layout's id.
                    await LoadLayoutAsync(null, false);
                    await LoadLayoutAsync(CurrentLayout.Id, false);
                }
                catch (System.Exception ex)
                {
                    this.LogError(ex, "data updated");
                    // Columns are cleared before the retry; if the retry throws, the event below
                    // is skipped.
                    gridDataControl1.Columns.Clear();
                    await LoadLayoutAsync(CurrentLayout.Id, false);
                }
                // The null-conditional call skips raising the event when no handler is attached.
                afterRefreshEventHandler?.Invoke(this, new GridAfterRefreshEventArgs(false));
            }
            finally
            {
                isDataBound = false;
            }
        }
    }
}
