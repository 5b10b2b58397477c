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
        // Only the first dashboard in GridDesktop is used: the loop body always returns, so later
        // dashboards are never shown. Returns null when none is open.
        foreach (VelrinexDashboardOld dashboard in GridDesktop.Children.OfType<VelrinexDashboardOld>())
        {
            // The view is attached to Content before ShowObject and the awaited ShowAndSelect, so
            // the item is hooked to the desktop before it is shown.
            MainWindow.AttachView(MainWindow.GetObjectView(this, dashboard), Content);
            MainWindow.ShowObject(this, dashboard);
            await MainWindow.ShowAndSelect(this, dashboard, false);
            return dashboard;
        }
        return null;
    }

    public async Task<DesktopMenu> GetDesktopMenu()
    {
        foreach (DesktopMenu menu in GridDesktop.Children.OfType<DesktopMenu>())
        {
            // Hidden menus are skipped, so the first visible menu is returned; null if every menu
            // is hidden or none exists.
            if (menu.IsHidden)
            {
                continue;
            }
            MainWindow.AttachView(MainWindow.GetObjectView(this, menu), Content);
            MainWindow.ShowObject(this, menu);
            await MainWindow.ShowAndSelect(this, menu, false);
            return menu;
        }
        return null;
    }

    public async Task<VelrinexLLViewer> GetWorkspace()
    {
        foreach (VelrinexLLViewer workspace in GridDesktop.Children.OfType<VelrinexLLViewer>())
        {
            MainWindow.AttachView(MainWindow.GetObjectView(this, workspace), Content);
            MainWindow.ShowObject(this, workspace);
            await MainWindow.ShowAndSelect(this, workspace, false);
            return workspace;
        }
        return null;
    }
}
