/*
 * Reads the background settings to switch the custom background on or off, starts a repeating
 * timer when several images and a rotation interval are set, and then runs
 * StartBackgroundSlideshow on the UI dispatcher. When the window loads, it stores the client GUID,
 * hooks the app domain and task scheduler exception events, captures the UI task scheduler and
 * shows the desktop with that GUID. Unobserved task exceptions are shown to the user and logged
 * only when a matching command-line argument is present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Common.Logging;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ServerCommunicator;
using WDescriptionEx = Velrinex.Client.Common.Localization.ClientResources;
using System.Threading;
using System.Windows.Media;
using System.Timers;

namespace Velrinex.Client {
    /// <summary>
    /// Interaction logic for MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        public bool IsCustomBackground
        {
            get => customBackgroundEnabled;
            set
            {
                customBackgroundEnabled = value;
            }
        }

        public void RefreshBackground()
        {
            var backgroundSettings = LocalSettings.Instance.Settings.BackgroundSettings;

            // With zero or one path there is nothing to rotate between, so lastPlayedIndex is
            // reset to -1.
            if (backgroundSettings.BackgroundPaths.Count() < 2)
            {
                lastPlayedIndex = -1;
            }

            if (backgroundSettings.BackgroundPaths.Count() > 0)
            {
                IsCustomBackground = true;

                // The null check means the timer is created once, so later refreshes keep the
                // first interval. For example, RotateMinute 5 gives 5 * 1000 * 60 = 300000 ms.
                if (backgroundSettings.RotateMinute > 0
                    && backgroundSettings.BackgroundPaths.Count() > 1
                    && refreshTimer == null)
                {
                    refreshTimer = new System.Timers.Timer(backgroundSettings.RotateMinute * 1000 * 60);
                    // Elapsed is raised on a thread-pool thread at each interval and leads to
                    // CheckConnection.
                    refreshTimer.Elapsed += OnTimerElapsed;
                    refreshTimer.Start();
                }
            }
            else
            {
                IsCustomBackground = false;
            }

            // This runs whether or not a custom background was found.
            this.InvokeOnUiThread();
        }

        public System.Windows.Media.Brush BackgroundBrush
        {
            get => FUThma8nuD;
            set
            {
                FUThma8nuD = value;
                // Raising the notification lets bindings on BackgroundBrush pick up the new brush.
                this.RaisePropertyChanged(nameof(BackgroundBrush));
            }
        }

        private void InitializeResourceManager()
        {
            // Reads the private static resourceMan field of ClientResources by reflection. A
            // ResourceManagerEx is put in only when the field exists and is still null, so a
            // manager that already exists is kept.
            var field = typeof(ClientResources).GetField(
                "resourceMan",
                BindingFlags.Static | BindingFlags.NonPublic);

            if (field != null && field.GetValue(null) == null)
            {
                field.SetValue(
                    null,
                    new ResourceManagerEx(
                        typeof(ClientResources),
                        typeof(ClientResources).Assembly));
            }
        }

        /// <summary>
        /// The client GUID of the last desktop connection; a reconnect uses it again.
        /// </summary>
        private string clientGUID;

        private async Task ConnectToDesktopAsync(VelrinexDesktop desktop, string clientGUID)
        {
            this.clientGUID = clientGUID;

            // Each call adds these handlers again, so calling twice subscribes twice.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            // FromCurrentSynchronizationContext needs a synchronization context on the calling
            // thread and throws without one, so this must run on the UI thread.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            TaskScheduler.UnobservedTaskException
                += TaskScheduler_UnobservedTaskException;

            await desktop.ShowVelrinexDesktop(
                new List<string>(),
                string.Empty,
                this.clientGUID);
        }

        private void InvokeOnUiThread()
        {
            // Dispatcher.Invoke blocks the caller until StartBackgroundSlideshow has returned on
            // the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(
                new Action(StartBackgroundSlideshow),
                Array.Empty<object>());
        }

        /// <summary>
        /// As an async void handler, any exception from ConnectToDesktopAsync is raised on the
        /// dispatcher rather than returned.
        /// </summary>
        private async void OnWindowLoadedAsync(object sender, EventArgs e)
        {
            await this.ConnectToDesktopAsync(this.desktop, this.clientGUID);
        }

        /// <summary>
        /// Handles unobserved task exceptions.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">Data with exception.</param>
        private void TaskScheduler_UnobservedTaskException(
            object sender,
            UnobservedTaskExceptionEventArgs e)
        {
            this.ShowErrorMessage(
                ClientResources.HandlingIssue,
                e.Exception,
                ClientResources.MainWindowView600);

            // Uses the base exception's message and stack trace, separated by a newline.
            var error = string.Format(
                        ClientResources.FatalUnobservedTaskErrorContextNew,
                        e.Exception.GetBaseException().Message,
                        Environment.NewLine,
                        e.Exception.GetBaseException().StackTrace);

            // GetCommandLineArgs includes the executable path as its first element, so that
            // element is tested too.
            if (Environment.GetCommandLineArgs().Any(MatchesCommandCode))
            {
                Logger.Error(error);
            }
        }

        private async void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // After a language change, this polls every 100 ms until shownMessageBox is true. The
            // handler returns to the runtime at its first await, and the loop goes on
            // asynchronously.
            if (this.languageChanged)
            {
                while (!this.shownMessageBox)
                {
                    // wait until message box is shown
                    await Task.Delay(100);
                }
            }

            GarbageCollector.Collect();
        }

        /// <summary>
        /// Called when [apply template].
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The as-cast leaves statusTextBlock null if WelcomeText is missing or is not a
            // TextBlock.
            statusTextBlock = this.GetTemplateChild("WelcomeText") as TextBlock;
        }

        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.CheckConnection();
        }
    }
}
