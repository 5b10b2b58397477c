/*
 * Opens the boxes view or the old dashboard view on the desktop, reusing an open instance when one
 * is found and otherwise creating, initializing and registering a new one before focusing it. Both
 * methods pass failures to HandleException and also log reinitialize server exceptions as errors,
 * so exceptions from the guarded steps do not propagate to callers.
 */
#pragma warning disable CA2007

#region

using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using LogLevel = Common.Logging.LogLevel;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task<VelrinexBoxes> OpenBoxesAsync()
        {
            try
            {
                VelrinexBoxes boxes = await GetOpenBoxesAsync();
                // Null means no boxes view is open yet, so a new one is built only then and
                // repeated calls focus the same instance.
                if (boxes == null)
                {
                    boxes = new VelrinexBoxes(this, Connector);
                    await boxes.InitializeAsync();
                    await CreateNewElement(boxes, "", null, true);
                }

                boxes.Focus();
                return boxes;
            }
            catch (Exception ex)
            {
                HandleException(ex, "");
                if (ex is ServerExceptionReinitialize)
                {
                    this.Log(ex, null, false, LogLevel.Error, "");
                }

                // Null tells the caller that opening failed after the exception was handled.
                return null;
            }
        }

        private async Task OpenDashboardAsync()
        {
            // Zoom is set before the guarded block, so it applies even when opening fails.
            SetZoom(14d);
            try
            {
                VelrinexDashboardOld dashboard = await GetOpenDashboardAsync();
                if (dashboard == null)
                {
                    dashboard = new VelrinexDashboardOld(this, Connector);
                    // The handler is attached only for a newly created dashboard and captures that
                    // instance.
                    Loaded += (sender, e) => OnDashboardLoaded(dashboard, e);
                    await dashboard.InitializeAsync();
                    await CreateNewElement(dashboard, "", null, true);
                }

                dashboard.Focus();
            }
            catch (Exception ex)
            {
                HandleException(ex, "");
                if (ex is ServerExceptionReinitialize)
                {
                    this.Log(ex, null, false, LogLevel.Error, "");
                }
            }
        }
    }
}
