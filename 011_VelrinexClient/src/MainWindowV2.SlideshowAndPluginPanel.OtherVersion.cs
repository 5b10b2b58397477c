/*
 * Picks a random login background from the locally stored list of image paths, paints it on the
 * window with a gradient over the login canvas, raises a background-changed event and then starts
 * or stops the slideshow timer depending on visibility. Other members hide or show the window,
 * pausing or resuming the dashboard when it is visible, force a full garbage collection with
 * logging, and forward an expired-password change to the login manager. Settings-backed properties
 * expose the log viewer switch and tab width. Pages are routed either to the plugin manager or to
 * a document tab.
 */
using System.ComponentModel;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.UserAccount;
using Velrinex.Types;
using System;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, INotifyPropertyChanged, IMainWindowV2
    {
        /// <summary>
        /// Shows a randomly chosen login background and starts or stops the slideshow.
        /// </summary>
        private void StartBackgroundSlideshow()
        {
            var rndnr = new Random();
            // Stays 0 when there is only one path, so a single background is shown on every call.
            int bgsIndex = 0;
            if (LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Count > 1)
            {
                // The loop runs only with at least two paths; with one path it could never draw an
                // index different from lastPlayedIndex. With three paths and lastPlayedIndex 1, it
                // redraws until it gets 0 or 2.
                do
                {
                    bgsIndex = rndnr.Next(0, LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Count);
                } while (bgsIndex == lastPlayedIndex);
                lastPlayedIndex = bgsIndex;
            }

            // The count check comes first so an empty list never reaches the indexer; an empty
            // path or missing file falls through to the transparent branch.
            if (LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths.Count > 0
                && !string.IsNullOrEmpty(LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths[bgsIndex])
                && File.Exists(LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths[bgsIndex]))
            {
                // Requires the window template to contain a Border named CanvasLoginWindow.
                Border canvas = (Border)Window.Template.FindName("CanvasLoginWindow", Window);
                var bgImage = new BitmapImage();
                bgImage.BeginInit();
                // OnLoad reads the whole image into memory at EndInit.
                bgImage.CacheOption = BitmapCacheOption.OnLoad;
                bgImage.UriSource = new Uri(LocalSettings.Instance.Settings.BackgroundSettings.BackgroundPaths[bgsIndex]);
                bgImage.EndInit();
                var sampleBrush = new ImageBrush();
                sampleBrush.ImageSource = bgImage;
                sampleBrush.Stretch = Stretch.UniformToFill;
                this.Background = sampleBrush;
                // The image fills the window, and the gradient brush on the login canvas sits over
                // it.
                canvas.Background = LoginGradientBrush;
            }
            else
            {
                ((Border)Window.Template.FindName("CanvasLoginWindow", Window)).Background = Brushes.Transparent;
                this.Background = Brushes.Transparent;
            }

            // Raised in both branches, including when the background was cleared.
            OnLoginBackgroundChanged(new RoutedEventArgs());

            // Without a timer, the background is still set but no slideshow runs.
            if (SlideshowTimer == null) return;
            if (IsVisible)
                SlideshowTimer.Start();
            else
                SlideshowTimer.Stop();
        }

        private async void ChangeExpiredPasswordAsync(ExpiredPasswordChangeControl expiredPwControl, string password)
        {
            // The caller supplies the current password; the new password and its repeat come from
            // the control's two password boxes.
            await LoginManager.ChangeUserPasswordTaskAsync(password, expiredPwControl.txtNewPassword.Password.ToString(), expiredPwControl.txtReenter.Password.ToString());
        }

        /// <summary>
        /// Hides the window and pauses the dashboard when it is shown.
        /// </summary>
        private void ShowIfReady()
        {
            Visibility = Visibility.Hidden;
            // The dashboard is paused only if it is currently shown.
            if (isDashboardVisible) PauseDashboard();
        }

        /// <summary>
        /// Shows the window and resumes the dashboard when it is shown.
        /// </summary>
        private void HideIfNotReady()
        {
            Visibility = Visibility.Visible;
            if (isDashboardVisible) ResumeDashboard();
        }

        /// <summary>
        /// Clears the garbage memory.
        /// </summary>
        private void CollectGarbageSafely()
        {
            try
            {
                // Collects every generation in forced, blocking mode.
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                LogHelper.WriteLog(this, "Memory has been released", null, "Memory cleanup");
            }
            catch (Exception exc)
            {
                // Failures are reported under the same "Memory cleanup" category used for the
                // success log.
                SearchFormCommunicatorException(this, exc, "Memory cleanup");
            }
        }

        private void RunPendingAction()
        {
            Activate();
        }

        private void RunPendingActionOnce()
        {
            Activate();
        }

        public bool LogViewerEnabled
        {
            get
            {
                // Each argument is lowercased, so "--LOG_VIEWER" also matches, and the switch
                // overrides the stored setting.
                if (System.Linq.Enumerable.Any(System.Environment.GetCommandLineArgs(), a => a.ToLower() == "--log_viewer"))
                {
                    return true;
                }
                return Velrinex.Client.AddRemote.DockManagerView.Instance.Settings.LogViewerEnabled;
            }
        }

        public double TabWidth
        {
            get
            {
                return Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.TabWidth;
            }
            set
            {
                // The setting is stored before the dock view applies the width and before
                // listeners are notified.
                Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.TabWidth = value;
                Velrinex.Client.AddRemote.DockManagerView.Instance.ApplyTabWidth();
                // The notification uses the name "ChangeTabWidth", not "TabWidth", so bindings
                // must listen for that name.
                RaisePropertyChanged("ChangeTabWidth");
            }
        }

        private void ShowPluginPanel(string path, UIElement page)
        {
            // Only plugin pages are passed on as objects; for any other page, only the path is
            // added as a tab.
            if (page is IPluginObject plugin)
                DesktopPluginManager.OpenPlugin(plugin, path);
            else
                dockControl.ActivateDocumentGroup().AddItemTab(path);
        }
    }
}
