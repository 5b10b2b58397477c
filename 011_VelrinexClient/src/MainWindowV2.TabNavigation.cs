/*
 * Manages the main window's docked document panels: tab header closability, the settings column,
 * navigation between desktops, and reloading after a client change. Tab events find their
 * DocumentPanel by matching its content to the sender, then swap in a new TabHeaderViewModel while
 * holding SyncLock. The navigation methods activate a desktop's panel in dockControl. A client
 * change runs RebuildDesktopPanels on the UI thread, which clears activeClientInfo and reloads
 * every desktop, the dashboard and the menu.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Threading.Tasks;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Types;
using Common.Logging;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls;
using System.ComponentModel;

namespace Velrinex.Client {
    /// <summary>
    /// Interaction logic for MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged {

        /// <summary>
        /// Finds the one panel whose content raised the event; SingleOrDefault throws if two panels
        /// hold the same content, and an unknown sender is ignored.
        /// </summary>
        private void AddTabHeaders(object sender, RoutedEventArgs e) {
            DocumentPanel o = dockControl.Items.OfType<DocumentPanel>().SingleOrDefault((eTab) => eTab.Content == sender);
            if (o == null) {
                return;
            }
            // Replaces the caption with a new object instead of editing it in place, keeping the
            // existing text when the caption is already a TabHeaderViewModel.
            lock (SyncLock) {
                TabHeaderViewModel vm = o.Caption as TabHeaderViewModel;
                if (vm != null) {
                    o.Caption = new TabHeaderViewModel() { Closable = true, Text = vm.Text };
                } else {
                    o.Caption = new TabHeaderViewModel() { Closable = true };
                }
            }
        }
        /// <summary>
        /// Mirror of AddTabHeaders that marks the tab as not closable, keeping its text where there
        /// is one.
        /// </summary>
        private void RemoveTabHeaders(object sender, RoutedEventArgs e) {
            DocumentPanel o = dockControl.Items.OfType<DocumentPanel>().SingleOrDefault((eTab) => eTab.Content == sender);
            if (o == null) {
                return;
            }
            lock (SyncLock) {
                TabHeaderViewModel vm = o.Caption as TabHeaderViewModel;
                if (vm != null) {
                    o.Caption = new TabHeaderViewModel() { Text = vm.Text, Closable = false };
                } else {
                    o.Caption = new TabHeaderViewModel() { Closable = false };
                }
            }
        }

        private void OnRootClosed(object sender, RoutedEventArgs e) {
            SetSettingsPanelVisible(false);
        }

        /// <summary>
        /// False collapses the settings panel and splitter and shrinks the column to zero width,
        /// MinWidth included, so nothing is left of it; true restores a 400-pixel column.
        /// </summary>
        private void SetSettingsPanelVisible(bool e) {
            if (!e) {
                DesktopSettings.Visibility = Visibility.Collapsed;
                colSettings.MinWidth = 0;
                colSettings.Width = new GridLength(0);
                SettingsGridSplitter.Visibility = Visibility.Collapsed;
                return;
            }

            DesktopSettings.Visibility = Visibility.Visible;
            colSettings.MinWidth = 400;
            colSettings.Width = new GridLength(400);
            SettingsGridSplitter.Visibility = Visibility.Visible;
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Puts the clicked header object directly on the active desktop's panel as its caption.
        /// </summary>
        private void OnTabItemHeaderClicked(object sender, TabItemHeaderEventArgs e) {
            ActiveDesktop.DocumentPanel.Caption = e.Header;
        }

        /// <summary>
        /// Unlike GoToMenu and GoToDesktop, this also sets ActiveDesktop to the dashboard.
        /// </summary>
        public void GoToDashboard() {
            DocumentPanel panel = dashboard.Desktop.DocumentPanel;
            this.dockControl.Activate(panel);
            ActiveDesktop = dashboard.Desktop;
        }

        public void GoToMenu() {
            DocumentPanel panel = desktopMenu.Desktop.DocumentPanel;
            this.dockControl.Activate(panel);
        }

        public void GoToDesktop(VelrinexDesktop eDesktop) {
            this.dockControl.Activate(eDesktop.DocumentPanel);
        }

        void IMainWindowV2.Activate() {
            this.Activate();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the rebuild on the UI thread and blocks the raising thread until
        /// it returns.
        /// </summary>
        private void _ActiveDesktop_DoChangeClient(object sender, EventArgs args) {
            Dispatcher.Invoke(new Action(RebuildDesktopPanels));
        }

        private void RebuildDesktopPanels()
        {
            try
            {
                // Clear the cached client first, then read every docked desktop again, set the
                // dashboard up on the connector again and load the menu again, so no panel keeps
                // the previous client.
                activeClientInfo = null;

                // Panels whose content is not a VelrinexDesktop are skipped.
                foreach (var velrinexView in dockControl.Items.OfType<DocumentPanel>()
                             .Select(itm => itm.Content as VelrinexDesktop).Where(x_obj => x_obj != null))
                {
                    // The reload task is started but not awaited, so every desktop begins
                    // reloading without waiting for the others.
                    _ = velrinexView.ReloadAsync();
                }

                // If the dashboard panel is missing or its content is not a VelrinexDesktop, the
                // chain yields null, the pattern fails, and Init is skipped.
                var dashboardSource = (dashboard.Desktop.DocumentPanel?.Content as VelrinexDesktop)?.MainContent;
                if (dashboardSource is VelrinexDashboard dashboardView)
                {
                    dashboardView.Init(Connector);
                }

                var menuSource = desktopMenu.Desktop.DocumentPanel?.Content;
                if (menuSource is VelrinexDesktop smenu && smenu.DesktopMenu != null)
                {
                    // Starts the menu load without awaiting it, just like the desktop reloads
                    // above.
                    _ = (smenu.DesktopMenu as DesktopMenu).LoadAsync();
                }
            }
            catch (Exception exc)
            {
                this.LogError(exc, "Error while loading panels");
            }
        }

        private async void HandleCloseDesktop(object sender, CloseDesktopEventArgs args) {
            // The first panel showing the desktop being closed, or null if none does, goes to
            // CloseTabItem on the UI thread.
            Dispatcher.Invoke(() => CloseTabItem(dockControl.Items.OfType<DocumentPanel>().FirstOrDefault(e => e.Content == args.Desktop)));
        }
    }
}
