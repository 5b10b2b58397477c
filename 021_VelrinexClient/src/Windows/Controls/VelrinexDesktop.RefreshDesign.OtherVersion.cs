/*
 * Asks single desktop elements to close and refreshes the design surface of the desktop control.
 * The close routine picks a close path from the element's runtime type and returns whether the
 * element agreed to close. The design refresh updates the editor or the viewer, then raises the
 * design click handler.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// User Control Close
        /// </summary>
        /// <param name="dtElement"></param>
        /// <returns></returns>
        async Task<bool> closeAllDesktopElements(DesktopElement dtElement)
        {
            this.Log(NameLookup.Get(206206, NameLookup.SharedInstance1), null, NameLookup.Get(206280, NameLookup.SharedInstance1));

            bool result = true;

            // A missing element or wrapper counts as already closed; this early return also skips
            // the exit log.
            if (dtElement == null || dtElement.Element == null)
            {
                return true;
            }

            if (dtElement.Element is VelrinexXPSViewer)
            {
                ReleaseXpsViewer();
            }
            else if (dtElement.Element is IDatabaseObjectContainer)
            {
                var container = dtElement.Element as IDatabaseObjectContainer;

                // When the container reports a changed state, it is asked to close and the result
                // is false whatever that request does, so callers treat the element as still open.
                if (container != null && container.StateChanged)
                {
                    await container.RequestCloseAsync(false);

                    result = false;
                }
                else if (dtElement.Element is VelrinexDetailViewEx)
                {
                    VelrinexDetailViewEx detailView = dtElement.Element as VelrinexDetailViewEx;

                    if (detailView != null)
                    {
                        result = await detailView.RequestCloseAsync();
                    }
                }
            }
            else if (dtElement.Element is IDesktopUserControlV2)
            {
                IDesktopUserControlV2 desktopControl = dtElement.Element as IDesktopUserControlV2;

                if (desktopControl != null)
                {
                    result = desktopControl.RequestClose();
                }
            }

            this.Log(NameLookup.Get(206308, NameLookup.SharedInstance1), null, NameLookup.Get(206280, NameLookup.SharedInstance1));

            return result;
        }

        async Task RefreshDesignAsync()
        {
            // Only one surface is refreshed, and the editor wins when both exist; the two calls
            // differ in their second argument.
            if (DesignEditor != null)
            {
                await DesignEditor.RefreshAsync(true, false);
            }
            else if (DesignViewer != null)
            {
                await DesignViewer.RefreshAsync(true, true);
            }

            // Raised after the refresh finishes, even when neither editor nor viewer exists.
            designClickHandler?.Invoke(this, new RoutedEventArgs());
        }
    }
}
