/*
 * A WPF user control that holds the title-bar buttons of a MainWindowV2: theme-dependent styling,
 * the window-state buttons, and command buttons that hand work to the parent window. When loaded,
 * it finds its hosting window; if that window is a MainWindowV2, it applies the dark or light
 * styles at once and again whenever the window raises Loaded. The Info, Logoff, Change client,
 * User settings, Settings and Server settings handlers share a one-slot semaphore as an input
 * lock. A click that arrives while another of them holds the lock is dropped; otherwise the
 * handler takes the lock, awaits the parent's operation and releases the lock in finally.
 * UpdateUIState is called from outside to show or hide buttons based on server features and the
 * current user.
 */
using Common.Logging;
using Velrinex.Client.Windows.Controls.Version_2.InfoBox;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using Velrinex.Types;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client
{
    public partial class WindowButtons : UserControl
    {
        /// <summary>
        /// Hosting window, resolved in WindowButtons_Loaded; it stays null until the control has
        /// been loaded into a window.
        /// </summary>
        private Window oParentWindow;

        /// <summary>
        /// One-slot lock shared by the command handlers: a count of 1 means free and 0 means a
        /// handler is running.
        /// </summary>
        private readonly SemaphoreSlim atomicSync;

        /// <summary>
        /// The same window as oParentWindow when it is a MainWindowV2, otherwise null; the theme
        /// code and UpdateUIState read it.
        /// </summary>
        private MainWindowV2 mainwindow;

        /// <summary>
        /// Backing store for MarginButton, registered without property metadata, so setting it
        /// triggers no change callback.
        /// </summary>
        public static DependencyProperty MarginButtonProperty =
                DependencyProperty.Register("MarginButton", typeof(Thickness), typeof(MainWindowV2));

        public Thickness MarginButton
        {
            get { return (Thickness)this.GetValue(MarginButtonProperty); }
            set { this.SetValue(MarginButtonProperty, value); }
        }

        public WindowButtons()
        {
            // Initial and maximum count are both 1, so only one holder is possible; releasing
            // while already free throws SemaphoreFullException, which InputLockRelease absorbs.
            this.atomicSync = new SemaphoreSlim(1, 1);

            this.InitializeComponent();

            // The hosting window is not known until the control is in the visual tree, so the
            // lookup waits for Loaded.
            this.Loaded += this.WindowButtons_Loaded;
        }

        /// <summary>
        /// Handlers check this first so that a second click is dropped instead of queued behind the
        /// running one.
        /// </summary>
        public bool InputLocked()
        {
            return this.atomicSync.CurrentCount == 0;
        }

        /// <summary>
        /// Waits asynchronously so the UI thread keeps pumping; the logged count normally goes from
        /// 1 before to 0 after.
        /// </summary>
        public async Task InputLockWait()
        {
            this.LogDebug($"InputLockWait before wait [{this.atomicSync.CurrentCount}]");

            await this.atomicSync.WaitAsync();

            this.LogDebug($"InputLockWait after wait [{this.atomicSync.CurrentCount}]");
        }

        /// <summary>
        /// Returns the slot. If the count is already 1, Release throws SemaphoreFullException,
        /// which is logged as a warning rather than thrown, so every finally block can call this
        /// unconditionally.
        /// </summary>
        public void InputLockRelease()
        {
            this.LogDebug($"InputLockRelease before [{this.atomicSync.CurrentCount}]");

            try
            {
                this.atomicSync?.Release();
            }
            catch (SemaphoreFullException ex)
            {
                this.LogWarning(ex.Message, ex);
            }

            this.LogDebug($"InputLockRelease after [{this.atomicSync.CurrentCount}]");
        }

        private void WindowButtons_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.oParentWindow = Window.GetWindow(this);
            this.mainwindow = this.oParentWindow as MainWindowV2;

            if (this.mainwindow != null)
            {
                // Subscribing covers a window that has not loaded yet; the direct call covers a
                // window whose Loaded event already fired before this control loaded.
                this.mainwindow.Loaded += this.OParentWindow_Loaded;
                this.OParentWindow_Loaded(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Six command buttons share one button style, while minimize, maximize and close each get
        /// their own; the dark set is used only when a MainWindowV2 host reports IsDarkTheme.
        /// </summary>
        private void OParentWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.mainwindow != null && this.mainwindow.IsDarkTheme)
            {
                this.UserSettingsButton.Style = this.Resources["DarkWindowButtonStyle"] as Style;
                this.ChangeClientButton.Style = this.Resources["DarkWindowButtonStyle"] as Style;
                this.SettingsButton.Style = this.Resources["DarkWindowButtonStyle"] as Style;
                this.ServerSettingsButton.Style = this.Resources["DarkWindowButtonStyle"] as Style;
                this.LogoffButton.Style = this.Resources["DarkWindowButtonStyle"] as Style;
                this.InfoButton.Style = this.Resources["DarkWindowButtonStyle"] as Style;
                this.MinimizeButton.Style = this.Resources["DarkMinimizeButtonStyle"] as Style;
                this.MaximizeButton.Style = this.Resources["DarkMaximizeButtonStyle"] as Style;
                this.CloseButton.Style = this.Resources["DarkCloseButtonStyle"] as Style;
            }
            else
            {
                this.UserSettingsButton.Style = this.Resources["WindowButtonStyle"] as Style;
                this.ChangeClientButton.Style = this.Resources["WindowButtonStyle"] as Style;
                this.SettingsButton.Style = this.Resources["WindowButtonStyle"] as Style;
                this.ServerSettingsButton.Style = this.Resources["WindowButtonStyle"] as Style;
                this.LogoffButton.Style = this.Resources["WindowButtonStyle"] as Style;
                this.InfoButton.Style = this.Resources["WindowButtonStyle"] as Style;
                this.MinimizeButton.Style = this.Resources["MinimizeButtonStyle"] as Style;
                this.MaximizeButton.Style = this.Resources["MaximizeButtonStyle"] as Style;
                this.CloseButton.Style = this.Resources["CloseButtonStyle"] as Style;
            }
        }

        /// <summary>
        /// Close does not take the input lock, so it still works while another command is running;
        /// because this is async void, exceptions are caught and logged here.
        /// </summary>
        private async void CloseButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.LogDebug("Close button clicked");

                await (this.oParentWindow as MainWindowV2).CloseApplication();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        /// <summary>
        /// No await sits between the InputLocked check and InputLockWait, and clicks are handled on
        /// the UI thread, so no other click can slip in between.
        /// </summary>
        private async void InfoButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputLocked())
            {
                return;
            }

            try
            {
                this.LogDebug("Info button clicked");

                await this.InputLockWait();

                var parentWindow = this.oParentWindow as MainWindowV2;

                // These fields come from the entry assembly and the local license, so they are
                // filled even when the server is not connected.
                var slices = new InfoBoxViewModel
                {
                    ClientVersion = Assembly.GetEntryAssembly().GetName().Version.ToString(),
                    ProductName = parentWindow.ProductName,
                    LicenseNumber = parentWindow.Server.License.Number,
                    Licensee = parentWindow.Server.License.Licensee,
                };

                // Server version, license details and user data are filled only while connected;
                // otherwise they stay unset in the view model.
                if (parentWindow.Server.IsConnected)
                {
                    var cache = parentWindow.Server.DataCache;

                    if (cache.ServerVersion != null)
                    {
                        slices.ServerVersion = cache.ServerVersion.ToString();
                    }

                    if (cache.LicenseInformations != null)
                    {
                        // Each tuple becomes "Item1: formatted Item2" plus a newline, so two
                        // entries yield two lines and the text ends with a trailing newline.
                        var msg = string.Empty;

                        foreach (var info in cache.LicenseInformations)
                        {
                            msg += $"{info.Item1}: {VersionFormatter.Instance.Format(info.Item2)}{Environment.NewLine}";
                        }

                        slices.LicenseInformations = msg;
                    }

                    var user = parentWindow.Server.ActiveUser;

                    slices.LicenseModel = parentWindow.Server.License.Model;
                    slices.UserName = user.Name;
                    slices.UserLogin = user.Login;
                }

                // Show is non-modal and returns immediately, so the lock is released as soon as
                // the box opens, not when it closes.
                new InfoBox(slices).Show();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
            finally
            {
                // This runs even if the wait was never reached, and InputLockRelease tolerates the
                // resulting extra release.
                this.InputLockRelease();
            }
        }

        private async void LogoffButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputLocked())
            {
                return;
            }

            try
            {
                this.LogDebug("Logoff button clicked");

                await this.InputLockWait();

                // The lock is held until Logoff completes, so the other locked buttons ignore
                // clicks meanwhile.
                await (this.oParentWindow as MainWindowV2).Logoff();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
            finally
            {
                this.InputLockRelease();
            }
        }

        private async void ChangeClientButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.InputLocked())
            {
                return;
            }

            try
            {
                this.LogDebug("Change client button clicked");

                await this.InputLockWait();

                // Same locking pattern as the other handlers: clicks are ignored until
                // ChangeClientSettings finishes.
                await (this.oParentWindow as MainWindowV2).ChangeClientSettings();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
            finally
            {
                this.InputLockRelease();
            }
        }

        private async void UserSettingsButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputLocked())
            {
                return;
            }

            try
            {
                this.LogDebug("User settings button clicked");

                await this.InputLockWait();

                // Both the creation of the new tab and desktop and the settings display are
                // awaited while the lock is held.
                var desktop = await (this.oParentWindow as MainWindowV2).CreateNewTabAndDesktop(false, null);

                await desktop.ShowUserAccountSettings(null, true, null);
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
            finally
            {
                this.InputLockRelease();
            }
        }

        private async void SettingsButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputLocked())
            {
                return;
            }

            try
            {
                this.LogDebug("Settings button clicked");

                await this.InputLockWait();

                var parentWindow = this.oParentWindow as MainWindowV2;

                // Super users, and everyone while the login shows (server, port, language and
                // sign-in method), get the window-level settings; everyone else gets the settings
                // of the current desktop.
                if (parentWindow.IsLogin || parentWindow.Connector.IsSuperuser())
                {
                    parentWindow.ShowSettings();
                }
                else
                {
                    // Non-superusers outside the login only reach the settings of the active
                    // desktop.
                    parentWindow.ActiveDesktop.ShowSettings();
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
            finally
            {
                this.InputLockRelease();
            }
        }

        private async void ServerSettingsButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.InputLocked())
            {
                return;
            }

            try
            {
                this.LogDebug("Server settings button clicked");

                await this.InputLockWait();

                // The lock is held for the whole asynchronous server-settings operation.
                await (this.oParentWindow as MainWindowV2).ShowServerSettingsAsync();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
            finally
            {
                this.InputLockRelease();
            }
        }

        /// <summary>
        /// Minimize and maximize skip the input lock and do nothing quietly when the host is not a
        /// MainWindowV2.
        /// </summary>
        private void MinimizeButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var par = this.oParentWindow as MainWindowV2;

            if (par == null)
            {
                return;
            }

            par.MinimizeWindow();
        }

        private void MaximizeButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var par = this.oParentWindow as MainWindowV2;

            if (par == null)
            {
                return;
            }

            // Acts as a toggle: any state other than Normal, such as Maximized, is restored with
            // NormalizeWindow, while Normal is maximized.
            if (par.WindowState != WindowState.Normal)
            {
                par.NormalizeWindow();
            }
            else
            {
                par.MaximizeWindow(false);
            }
        }

        /// <summary>
        /// Each nullable flag is applied only when it has a value; null leaves that visibility
        /// unchanged. For example, EnableChangeClientButton = true without the SERVERADMIN feature
        /// shows user settings and change client but collapses server settings.
        /// </summary>
        public void UpdateUIState(WindowButtonsUpdateParams updateParams)
        {
            var serverAdminModuleFeature = this.mainwindow.Server.DoesFeatureExist(Features.SERVERADMIN);

            if (updateParams.EnableChangeClientButton.HasValue)
            {
                var visibility = updateParams.EnableChangeClientButton.Value ? Visibility.Visible : Visibility.Collapsed;
                this.UserSettingsButton.Visibility = visibility;
                this.ChangeClientButton.Visibility = visibility;
                this.ServerSettingsButton.Visibility = serverAdminModuleFeature && updateParams.EnableChangeClientButton.Value ? Visibility.Visible : Visibility.Collapsed;
            }

            // Runs after the change-client block, so when both flags are set, this one decides
            // server-settings visibility.
            if (updateParams.EnableServerSettingsButton.HasValue)
            {
                this.ServerSettingsButton.Visibility = serverAdminModuleFeature && updateParams.EnableServerSettingsButton.Value ? Visibility.Visible : Visibility.Collapsed;
            }

            // For an invalid user, the Settings button keeps its current visibility.
            if (!updateParams.IsValidUser)
            {
                return;
            }

            var parentWindow = this.oParentWindow as MainWindowV2;

            // Superusers always see Settings, which matches the window-level branch in
            // SettingsButtonClick.
            if (parentWindow.Connector.IsSuperuser())
            {
                this.SettingsButton.Visibility = Visibility.Visible;
                return;
            }

            var desktop = parentWindow.ActiveDesktop;

            if (desktop == null)
            {
                return;
            }

            // Other users see Settings only when the active desktop has design settings; with no
            // active desktop, visibility is left unchanged.
            this.SettingsButton.Visibility = desktop.HasDesignSettings() ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
