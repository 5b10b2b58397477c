/*
 * Handles the main window's shutdown and part of its window chrome. On closing it saves the
 * restore bounds and maximized flag into the local settings and deletes the registered temporary
 * directories; the closingStarted flag makes sure this happens only once. Logoff and
 * DisconnectServer both go through WindowClosing. Logoff(true) skips the close step, otherwise
 * PromptCloseAsync decides, and App.CheckRestart is cleared before the window closes.
 * DetachTabControlHeaderFromWindowBar moves the dock content and the tab header into the window
 * bar and hides the title text. The window buttons are refreshed through the "WindowHead" template
 * part.
 */
using System; 
using System.Windows; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.ServerInterface;
using MediaColor = System.Windows.Media.Color;
using WinForms = System.Windows.Forms;

namespace Velrinex.Client
{
    /// <summary>
    /// main window of the application
    /// </summary>
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        private void DetachTabControlHeaderFromWindowBar()
        {
            this.Log("Detaching the tab control header", null, "MainWindowV2");

            // Only the window's direct logical children are searched, so a grid with this name
            // nested deeper is not found; without "WindowBar" nothing is moved and only the two
            // log lines run.
            var windowBar =
                LogicalTreeHelper.GetChildren(this)
                    .OfType<Grid>()
                    .Where(w => w.Name == "WindowBar")
                    .FirstOrDefault();

            if (windowBar is not null)
            {
                var bottomGrid =
                    LogicalTreeHelper.GetChildren(this)
                        .OfType<Grid>()
                        .Where(w => w.Name == "DockLayoutManagerContainerGrid")
                        .FirstOrDefault();

                var tabControlHeader =
                    LogicalTreeHelper.GetChildren(this)
                        .OfType<Grid>()
                        .Where(w => w.Name == "TabControlHeaderContainerGrid")
                        .FirstOrDefault();

                // Both containers must exist and hold at least one child, and only the first child
                // of each is moved; any further children stay where they are.
                if (bottomGrid is not null && tabControlHeader is not null
                    && bottomGrid.Children.Count > 0 && tabControlHeader.Children.Count > 0)
                {
                    var bottomGridContent = bottomGrid.Children[0];
                    var tabContainer = tabControlHeader.Children[0];

                    (tabContainer as Grid).Margin = new Thickness(5, 4, 0, 14.5);

                    // A WPF element can belong to only one panel at a time, so each child is
                    // removed from its old grid before it is added to the window bar; adding it
                    // first would throw.
                    bottomGrid.Children.Remove(bottomGridContent);
                    tabControlHeader.Children.Remove(tabContainer);

                    // Children added later draw on top. The dock content goes in first, so where
                    // the two overlap the tab container is drawn above it.
                    windowBar.Children.Add(bottomGridContent);
                    windowBar.Children.Add(tabContainer);

                    // The bar takes the height GridWindowBarHeight so that the moved content fits.
                    windowBar.Height = GridWindowBarHeight;

                    var titleGrid =
                        LogicalTreeHelper.GetChildren(windowBar)
                            .OfType<Grid>()
                            .Where(w => w.Name == "WindowTitleGrid")
                            .FirstOrDefault();

                    if (titleGrid is not null)
                    {
                        var titleTextBlock = titleGrid.Children
                            .OfType<TextBlock>()
                            .Where(w => w.Name == "windowText")
                            .FirstOrDefault();

                        if (titleTextBlock is not null)
                        {
                            // Collapsed rather than Hidden, so the title text also gives up its
                            // layout space.
                            titleTextBlock.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }

            this.Log("Detaching the tab control header finished", null, "MainWindowV2");
        }

        private void WindowClosing()
        {
            // This guard makes the method run once. DisconnectServer and PromptCloseAsync both
            // call it, and without the guard the settings would be saved and the directories
            // deleted a second time.
            if (closingStarted) { return; }

            closingStarted = true;

#region Window Placement

            var localSettings = LocalSettings.Instance.Settings;
            var Window_Settings = new WindowSettings();

            Window_Settings.IsMaximized = WindowState == System.Windows.WindowState.Maximized;
            // RestoreBounds holds the normal-state rectangle even while the window is maximized,
            // so a maximized window is stored with its earlier size plus IsMaximized = true.
            var location = this.RestoreBounds;
            Window_Settings.Top = location.Top;
            Window_Settings.Left = location.Left;
            Window_Settings.Width = location.Width;
            Window_Settings.Height = location.Height;

            localSettings.WindowSettings = Window_Settings;

            #endregion

            // Only IOException is caught here. It is logged and shown to the user, and cleanup of
            // the temporary directories still goes ahead.
            try
            {
                LocalSettings.Instance.Save();
            }
            catch (System.IO.IOException ecp)
            {
                this.Log(ecp, "[App.Window_Closing] Unable to Write Historyboard to Disk. Write protected?", showMessage: true, level: global::Common.Logging.LogLevel.Error, category: default);
            }

            // Each existing directory is deleted recursively. If one fails with an IOException,
            // the failure is logged without a message and the loop continues; other exception
            // types such as UnauthorizedAccessException are not caught.
            foreach (var directory in TemporaryDirectories.Instance.Paths)
            {
                if (System.IO.Directory.Exists(directory))
                {
                    try
                    {
                        System.IO.Directory.Delete(directory, true);
                    }
                    catch (System.IO.IOException ecp)
                    {
                        this.Log(ecp, "[App.Window_Closing] Unable to delete temporary directory " + directory, showMessage: false, level: global::Common.Logging.LogLevel.Error, category: default);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the connector if there is one, saves the window placement, removes the
        /// temporary directories, then ends the process with exit code 0 instead of closing the
        /// window through the normal path.
        /// </summary>
        private void DisconnectServer()
        {
            IServerConnector manager = this.Connector;
            if (manager != null) manager.Dispose();

            WindowClosing();

            Environment.Exit(0);
        }

        private async Task<bool> PromptCloseAsync()
        {
            // stop becomes true only on Cancel, and that is the only way this method returns
            // false.
            bool stop = false;
            try
            {
                WindowClosing();

                CloseApplication();
            }
            catch (Exception ex)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(this, $"Ohhh! I have closed just \n\n\t{ex}\n\n. Do you really want to logout?", "some weired critical error...", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                // Yes breaks out and reaches return !stop, which gives true. No and None return
                // true at once. Cancel gives false, so Logoff then leaves the window open.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            break;
                        }
                    case MessageBoxResult.No:
                    case MessageBoxResult.None:
                        return true;
                    case MessageBoxResult.Cancel:
                        stop = true;
                        break;
                }
            }

            return !stop;
        }

        #region Window Buttons Update

        /// <summary>
        /// Whether the window shows the dark theme App registers ("CustomThemeDark"); the window
        /// buttons take their dark styles then.
        /// </summary>
        public bool IsDarkTheme => DevExpress.Xpf.Core.ThemeManager.GetThemeName(this) == "CustomThemeDark";

        public void OnActiveElementChanged(VelrinexDesktop desktop)
        {
            // Only a change in the desktop that is currently active triggers a refresh; changes in
            // other desktops are ignored.
            if (activeDesktop == desktop)
            {
                var param = new WindowButtonsUpdateParams();
                param.Refresh = true;
                UpdateWindowButtonsState(param);
            }
        }

        public void UpdateWindowButtonsState(WindowButtonsUpdateParams windowButtonsUpdateParams)
        {
            // The buttons are looked up by the template part name "WindowHead". If that part is
            // missing or is not a WindowButtons control, the update is skipped.
            var windowButtons =
                Template
                    .FindName("WindowHead", this) as WindowButtons;

            if (windowButtons != null)
            {
                windowButtons.UpdateUIState(windowButtonsUpdateParams);
            }
        }
        #endregion

        public async Task Logoff()
        {
            await Logoff(false);
        }
        
        public async Task Logoff(bool force)
        {
            // With force the close step is skipped. Otherwise PromptCloseAsync must return true,
            // which it does unless the user picks Cancel after an error.
            if (force || await PromptCloseAsync() == true)
            {
                // Cleared before Close, so anything that reads App.CheckRestart during closing
                // already sees false.
                App.CheckRestart = false;
                this.Close();
            }
        }

        private async Task<bool> PromptLogoffAsync()
        {
            return true;
        }

        #region Force GC
        private void ForceGC()
        {
            // BeginInvoke without a priority queues the request at Normal dispatcher priority, so
            // the collection is requested after the current dispatcher work instead of inline.
            this.Dispatcher.BeginInvoke(new Action(Velrinex.Client.Windows.Controls.Helpers.GCHelper.RequestGCCollect));
        }
        #endregion

        internal async Task CloseApplication()
        {
            this.Close();
        }
    }
}
