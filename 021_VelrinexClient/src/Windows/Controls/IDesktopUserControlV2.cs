/*
 * Like IDesktopUserControl but adds IsCloseable. It does not inherit that interface and lacks the
 * UsedByPlugins marker.
 */
using System.Windows;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    public interface IDesktopUserControlV2
    {
        VelrinexDesktop Desktop { get; set; }

        bool IsCloseable { get; }

        void Focus();
    }
}
