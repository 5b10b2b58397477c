/*
 * Shows a UI element on the desktop grid. The first time, it adds the element to GridDesktop,
 * registers a DesktopElement wrapper for it and activates it. An element that is already on the
 * grid is only activated again. Any exception is logged and rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
        : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task showElementAsync(UIElement element, string header, object elementObject, bool cacheActiveElement)
        {
            this.Log("", null, "");
            try
            {
                // This check keeps the element from being added twice. WPF throws if a visual that
                // already has a parent is added again.
                if (!GridDesktop.Children.Contains(element))
                {
                    GridDesktop.Children.Add(element);
                    var desktopElement = new DesktopElement(element, MainContent, header, elementObject);
                    RegisterElement(element, desktopElement);
                    await ActivateElementAsync(element, true, cacheActiveElement);
                }
                else
                {
                    // Here caching is always requested, whatever cacheActiveElement says. The
                    // caller's flag only applies on the first show.
                    await ActivateElementAsync(element, true, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(typeof(VelrinexDesktop), ex, "");
                // Using a bare throw keeps the original stack trace, so callers still see the
                // failure after it has been logged.
                throw;
            }
            this.Log("", null, "");
        }
    }
}
