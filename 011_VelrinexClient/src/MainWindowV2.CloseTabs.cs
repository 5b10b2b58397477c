using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, IMainWindowV2
    {
        private async Task<bool> CleanupTabPanel(DocumentPanel item)
        {
            this.LogDebug("Cleaning up tab panel", null, "CleanupTabPanel");
            // A null panel or one holding something other than a desktop counts as cleaned, so
            // closing goes ahead.
            var content = item?.Content as VelrinexDesktop;
            if (content == null)
            {
                this.LogDebug("Tab panel holds no desktop", null, "CleanupTabPanel");
                return true;
            }
            // If the desktop refuses to close, the panel keeps its content, handlers and caption,
            // and false tells the caller to keep the tab.
            if (!await content.CloseAllElements())
            {
                this.LogDebug("Desktop of the tab panel could not be closed", null, "CleanupTabPanel");
                return false;
            }
            DetachDesktop(content);
            item.Content = null;
            item.MouseEnter -= OnDocumentMouseEnter;
            item.MouseLeave -= OnDocumentMouseDown;
            item.Caption = string.Empty;
            this.LogDebug("Tab panel cleaned up", null, "CleanupTabPanel");
            return true;
        }

        private async Task<bool> CloseTabItem(DocumentPanel panel)
        {
            this.LogDebug("Closing tab item", null, "CloseTabItem");
            if (!await CleanupTabPanel(panel))
            {
                this.LogDebug("Tab item could not be cleaned up", null, "CloseTabItem");
                return false;
            }
            if (dashboard.Desktop.DocumentPanel == panel || desktopMenu.Desktop.DocumentPanel == panel)
            {
                this.LogDebug("Fixed tab item cannot be closed", null, "CloseTabItem");
                return false;
            }
            // Removal happens only after cleanup succeeded and the panel is neither fixed tab; the
            // panel goes from the group it was added to (CreateNewTab puts it into a document group).
            panel?.Parent?.Items.Remove(panel);
            this.LogDebug("Tab item closed", null, "CloseTabItem");
            return true;
        }

        /// <summary>
        /// Takes back the window's handlers from a desktop whose tab is cleaned up (the ones
        /// CreateDesktopOnTab gave it), so the closed desktop no longer reaches the window.
        /// </summary>
        private void DetachDesktop(VelrinexDesktop e)
        {
            e.StartAppAction -= OnStartApp;
            e.DoSearchAll -= RemoveTabHeaders;
            e.DoShowThread -= OnShowThread;
            e.DoSearchResult -= OnCloseRequested;
            e.CloseDesktopSettings -= OnRootClosed;
            e.CloseDesktop -= HandleCloseDesktop;
            e.ChangeTabItemHeader -= OnTabItemHeaderClicked;
            e.LockScreen -= OnDesktopChanged;
            e.SaveLayout -= ManageRefreshTimer;
            e.ShowWaitingDialog -= AcquireBusyState;
            e.CollapseWaitingDialog -= ReleaseBusyState;
            e.Loaded -= OnWindowLoaded;
            e.DoChangeClient -= _ActiveDesktop_DoChangeClient;
        }
    }
}
