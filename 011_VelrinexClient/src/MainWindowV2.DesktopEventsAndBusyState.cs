using System;
using System.Threading;
using DevExpress.Xpf.Docking;
using System.Windows;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Timer = System.Timers.Timer;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client
{
    /// <summary>
    ///     Interaktionslogik für MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : IMainWindowV2
    {
        #region Memebers To MainWindow

        /// <summary>
        /// Builds a desktop for the given tab, wires its events and mode, and makes it the tab's
        /// content. Returns null if any step throws; the failure is reported and logged, and the
        /// panel keeps whatever content it had.
        /// </summary>
        private VelrinexDesktop CreateDesktopOnTab(DocumentPanel panel, bool bShowMenu = false)
        {
            try
            {
                var @object = new VelrinexDesktop(this, panel, Connector, bShowMenu);
                // The desktop's scripts run in desktop Lua engines on a desktop device, with the
                // window's UI handler as their User_Interface.
                @object.LuaFactory = new Windows.Controls.Lua.LuaFactory
                {
                    CreateDeviceFunc = () => new Velrinex.Client.Common.Lua.Desktop.DesktopDevice(),
                    CreateUiHandlerFunc = CreateUserInterface,
                    CreateLuaEngineFunc = Velrinex.Client.Windows.Lua.DesktopLuaEngine.CreateInstance
                };
                @object.ServerName = SelectedServer;
                @object.StartAppAction += OnStartApp;
                this.SubscribeDesktopEvents(@object);
                // The telephony integration starts with the desktop on the signed-in connector, as the
                // default plugins start it for a desktop (DefaultPlugins.InitializeAndPurchaseOrders.OtherVersion.cs, another version).
                var telephony = Velrinex.Client.Windows.TelephonyIntegration.TelephonyIntegration.Instance;
                telephony.Init(Connector);
                telephony.AfterStartApplication(@object);

                if (Connector.IsLoggedIn)
                {
                    @object.SetOnlineMode();
                }
                else
                {
                    @object.SetOfflineMode();
                }

                // What the desktop shows (its MainContent) names the tab; contents other than menu
                // and dashboard leave the caption unchanged.
                if (@object.MainContent is DesktopMenu)
                {
                    panel.Caption = Properties.Resources.DesktopCaptionMenu;
                }
                else if (@object.MainContent is VelrinexDashboard)
                {
                    panel.Caption = Properties.Resources.DesktopCaptionDashboard;
                }

                if (bShowMenu)
                {
                    // Only a desktop created with the menu shown replaces the stored menu
                    // reference, and the window's dashboard belongs to that desktop (the other
                    // version's CreateUi made it for the first desktop, which it opened with the menu).
                    desktopMenu = @object.DesktopMenu;
                    dashboard = new VelrinexDashboard(@object, Connector);

                    if (isDashboardVisible)
                    {
                        _ = @object.ShowDashboard();
                        @object.DesktopMenu?.LoadAsync();
                    }
                }

                // Assigned only after setup has succeeded, so a failed build never leaves a
                // half-wired desktop on the tab.
                panel.Content = @object;
                return @object;
            }
            catch (Exception ex)
            {
                VelrinexMessageBox.Show(this, StringResources.GetString(8238, StringResources.Slot1), ex, null);
                this.LogError(ex, StringResources.GetString(8238, StringResources.Slot1));
            }

            return null;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            this.Info(StringResources.GetString(8278, StringResources.Slot1));
        }

        private void SubscribeDesktopEventsFull(VelrinexDesktop e)
        {
            e.DoSearchAll += RemoveTabHeaders;
            e.DoShowThread += OnShowThread;
            e.DoSearchResult += OnCloseRequested;
            e.CloseDesktopSettings += OnRootClosed;
            e.CloseDesktop += HandleCloseDesktop;
            e.ChangeTabItemHeader += OnTabItemHeaderClicked;
            e.LockScreen += OnDesktopChanged;
            e.SaveLayout += ManageRefreshTimer;
            e.ShowWaitingDialog += AcquireBusyState;
            e.CollapseWaitingDialog += ReleaseBusyState;
            e.Loaded += OnWindowLoaded;
            e.DoChangeClient += _ActiveDesktop_DoChangeClient;
        }

        /// <summary>
        /// Restarts or stops the refresh timer whenever the desktop saves its layout, using the
        /// current unused-minute count as the interval.
        /// </summary>
        private void ManageRefreshTimer(object sender, RoutedEventArgs e)
        {
            if (this.refreshTimer != null)
            {
                if (LicenseMinutesCounter.GetUnusedMinutesCount() > 0)
                {
                    // The interval is in milliseconds, so 5 unused minutes gives 5 * 1000 * 60 =
                    // 300000.
                    this.refreshTimer.Interval = LicenseMinutesCounter.GetUnusedMinutesCount() * 1000 * 60;
                    this.refreshTimer.Start();
                }
                else
                {
                    // With no unused minutes left the existing timer is stopped, not disposed, so
                    // a later positive count can restart it.
                    this.refreshTimer.Stop();
                }
            }
            else if (LicenseMinutesCounter.GetUnusedMinutesCount() > 0)
            {
                this.refreshTimer = new Timer((double) (LicenseMinutesCounter.GetUnusedMinutesCount() * 1000 * 60));
                this.refreshTimer.Elapsed += this.OnRefreshTimerElapsed;
                this.refreshTimer.Start();
            }
        }

        private void SubscribeDesktopEvents(VelrinexDesktop e)
        {
            e.DoSearchAll += RemoveTabHeaders;
            e.DoShowThread += OnShowThread;
            e.DoSearchResult += OnCloseRequested;
            e.CloseDesktopSettings += OnRootClosed;
            e.CloseDesktop += HandleCloseDesktop;
            e.ChangeTabItemHeader += OnTabItemHeaderClicked;
            e.LockScreen += OnDesktopChanged;
            e.SaveLayout += ManageRefreshTimer;
            e.ShowWaitingDialog += AcquireBusyState;
            e.CollapseWaitingDialog += ReleaseBusyState;
            e.Loaded += OnWindowLoaded;
            e.DoChangeClient += _ActiveDesktop_DoChangeClient;
        }


        /// <summary>
        /// Processes the timer.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs" /> instance containing the event data.</param>
        private void OnRefreshTimerElapsed(object source, System.Timers.ElapsedEventArgs e)
        {
            KillWaitHandle();
        }

        /// <summary>
        /// Ends the waiting state however deeply the busy states are nested: the count goes back
        /// to 0 and the wait dialog is hidden. The refresh timer calls it from a pool thread, so the
        /// dialog is hidden on the window's thread.
        /// </summary>
        private void KillWaitHandle()
        {
            lock (syncLock)
            {
                busyCount = 0;
            }

            if (this.waitDialog != null)
            {
                this.Dispatcher.Invoke(new Action(this.CloseWaitDialog));
            }
        }

        /// <summary>
        /// The desktop asks to be shown (its DoShowThread): its tab is brought to the front.
        /// </summary>
        private void OnShowThread(object sender, RoutedEventArgs e)
        {
            if (sender is VelrinexDesktop desktop && desktop.DocumentPanel != null)
            {
                this.GoToDesktop(desktop);
            }
        }

        /// <summary>
        /// The desktop's content changed (its LockScreen): the caption of the selected tab is set
        /// again for a menu or dashboard desktop, as CreateDesktopOnTab sets it; other contents keep
        /// their caption. The layout is refreshed whether or not the sender was a desktop.
        /// </summary>
        private void OnDesktopChanged(object sender, EventArgs e)
        {
            VelrinexDesktop desktop = sender as VelrinexDesktop;
            if (desktop != null && dockControl.SelectedTab != null)
            {
                if (desktop.MainContent is VelrinexDashboard || desktop.IsDashboardTheRootElement)
                    dockControl.SelectedTab.Caption = Properties.Resources.DesktopCaptionDashboard;
                else if (desktop.MainContent is DesktopMenu)
                    dockControl.SelectedTab.Caption = Properties.Resources.DesktopCaptionMenu;
            }

            UpdateLayout();
        }

        /// <summary>
        /// Busy states nest: the indicator appears only on the transition from 0 to 1, so each
        /// acquire must be matched by exactly one release.
        /// </summary>
        private void AcquireBusyState(object sender, RoutedEventArgs e)
        {
            object lockObject = syncLock;
            bool lockTaken = false;
            try
            {
                // Enter with a flag lets the finally block exit only when the lock was actually
                // taken.
                Monitor.Enter(lockObject, ref lockTaken);
                busyCount++;
                if (busyCount == 1)
                {
                    this.ShowWaitDialog();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
        }

        private void ReleaseBusyState(object sender, RoutedEventArgs e)
        {
            object lockObject = syncLock;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken);
                busyCount--;
                // The indicator is hidden only when the count returns exactly to 0. An extra
                // release drives it negative, and the indicator then stays up through the next
                // acquire.
                if (busyCount == 0)
                {
                    this.CloseWaitDialog();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
        }

        #endregion
    }
}
