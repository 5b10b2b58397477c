/*
 * Each lookup finds the first child of one type in the desktop grid, switches the main window to
 * this desktop, awaits showing that child and returns it, or returns null if none matches.
 */
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using System.Linq;
using System.Threading.Tasks;

#nullable disable
namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop
{
    public async Task<VelrinexDashboardOld> ShowDasboards()
    {
        // The loop returns on its first pass, so only the first dashboard is ever shown.
        foreach (VelrinexDashboardOld dashboard in GridDesktop.Children.OfType<VelrinexDashboardOld>())
        {
            // The desktop is brought to the front before the item is shown on it.
            MainWindow.GoToDesktop(this);
            await ShowElementAsync(dashboard, true, false);
            return dashboard;
        }
        // With no match, the desktop is not switched to.
        return null;
    }

    public async Task<DesktopMenu> GetDesktopMenu()
    {
        foreach (DesktopMenu menu in GridDesktop.Children.OfType<DesktopMenu>())
        {
            // Hidden menus are passed over; if all are hidden the result is null.
            if (menu.IsHidden)
            {
                continue;
            }
            MainWindow.GoToDesktop(this);
            await ShowElementAsync(menu, true, false);
            return menu;
        }
        return null;
    }

    public async Task<VelrinexLLViewer> GetWorkspace()
    {
        foreach (VelrinexLLViewer workspace in GridDesktop.Children.OfType<VelrinexLLViewer>())
        {
            MainWindow.GoToDesktop(this);
            await ShowElementAsync(workspace, true, false);
            return workspace;
        }
        return null;
    }
}
