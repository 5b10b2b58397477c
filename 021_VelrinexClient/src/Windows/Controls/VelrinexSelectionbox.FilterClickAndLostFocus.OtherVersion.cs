/*
 * Handles filter events of the selection box: a click awaits one helper, and losing focus clears
 * the search and selection-changed flags and, unless a filter is active, hands StartLoadingAsync
 * and the detail view's desktop to a helper.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Common.Logging;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        /// <summary>
        /// As async void, callers continue at the first await and never see its exceptions.
        /// </summary>
        private async void HandleFilterClick()
        {
            await InstanceHolder516.anLZAN2gR(this, InstanceHolder516.Instance01);
        }

        private async void OnFilterTextLostFocus()
        {
            // Logged outside the try; the finally log also runs after the early return at the
            // active-filter check.
            LogWriter.anLZAN2gR(this, SingletonHolder635.anLZAN2gR(197864, SingletonHolder635.SharedInstance1), null, SingletonHolder635.anLZAN2gR(46322, SingletonHolder635.SharedInstance1), LogWriter.WXeqWy0Gwl);
            try
            {
                this.isSearching = false;
                this.isSelectionChanged = false;
                if (InstanceHolder254.anLZAN2gR(this, InstanceHolder254.SoRZEsmculg))
                {
                    Telemetry.anLZAN2gR(this.RegularPopup, false, Telemetry.Faulted);
                }
                if (this.isFilterActive)
                {
                    return;
                }
                VelrinexDetailViewEx detailView = InstanceHolder843.anLZAN2gR(this, InstanceHolder843.Slot05);
                // Without a detail view, the desktop passed below is null.
                VelrinexDesktop desktop = detailView != null ? InstanceHolder167.anLZAN2gR(detailView, InstanceHolder167.Instance01) : null;
                await LogFormat.anLZAN2gR(desktop, new Func<Task>(this.StartLoadingAsync), true, LogFormat.Instance);
            }
            catch (Exception ex)
            {
                // Caught here because an async void method has no awaiting caller to receive the
                // exception.
                SingletonHolder753.anLZAN2gR(this, ex, null, true, (LogLevel)16, SingletonHolder635.anLZAN2gR(46322, SingletonHolder635.SharedInstance1), SingletonHolder753.Slot298);
            }
            finally
            {
                LogWriter.anLZAN2gR(this, SingletonHolder635.anLZAN2gR(197952, SingletonHolder635.SharedInstance1), null, SingletonHolder635.anLZAN2gR(46322, SingletonHolder635.SharedInstance1), LogWriter.WXeqWy0Gwl);
            }
        }
    }
}
