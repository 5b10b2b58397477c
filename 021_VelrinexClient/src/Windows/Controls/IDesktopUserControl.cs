/*
 * Contract for controls hosted on a VelrinexDesktop, exposing the desktop and Focus, and marked
 * with UsedByPlugins.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    [UsedByPlugins]
    public interface IDesktopUserControl
    {
        VelrinexDesktop Desktop { get; set; }

        void Focus();
    }
}
