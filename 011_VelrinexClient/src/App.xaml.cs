/*
 * Starts the client and routes its errors to the log. The constructor looks for a running
 * "apptalk" process that has a visible window and, when command-line arguments are present,
 * creates an AppLinkInstance. OnStartup then either listens as a proxy, or passes its command line
 * to that instance and exits, or runs the full startup: logging, Program.Start, exception hooks,
 * themes and the main window. Errors raised on the dispatcher are logged and marked handled, and a
 * reinitialize error shuts the app down once. On exit, Program.Stop runs and any failure from it
 * is logged.
 */
#define TRACE
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.AppLink;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Version_2;
using Velrinex.Client.Windows;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Logging;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Client.Windows.ServerInterface.Logging;
using Velrinex.Types;
using MessageBox = DevExpress.Xpf.Core.DXMessageBox;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Static, so the restart notice and the shutdown it triggers happen at most once per
        /// process, however many reinitialize exceptions arrive.
        /// </summary>
        private static bool showReinitializeMessage = true;

        /// <summary>
        /// Stays null unless another visible "apptalk" process was found. OnStartup uses null to
        /// mean this is the only running instance.
        /// </summary>
        private AppLinkInstance appLink;

        public App()
        {
            // Only processes with a non-empty main window title count, so windowless "apptalk"
            // processes do not trigger hand-off.
            var processes = Process.GetProcesses().Where(proc => proc.ProcessName == "apptalk" && proc.MainWindowTitle != string.Empty).ToList();
            var args = Environment.GetCommandLineArgs();
            if (processes.Count > 0)
            {
                // GetCommandLineArgs includes the executable path at index 0, so Length > 1 means
                // at least one real argument was passed.
                if (args.Length > 1)
                {
                    try
                    {
                        Console.WriteLine(args[1]);
                        appLink = new AppLinkInstance();
                    }
                    catch (Exception e)
                    {
                        this.LogException(e, "App.xaml.cs");
                    }
                }
            }
            else if ((args.Length > 1) && File.Exists(args[1]))
            {
                Console.WriteLine(args[1]);
            }

            // With AutoFlush on, Trace output is written out after every call, so startup traces
            // survive a crash or Environment.Exit.
            Trace.AutoFlush = true;
        }

        public void ShowLogOnUi(LogLevel level, string message, string additionalInfo, string title)
        {
            // For example, Warn with "Disconnected" gives the header "Warn", a newline, then
            // "Disconnected".
            var header = $"{level}{Environment.NewLine}{message}";
            // Levels without a case, such as Info, keep MessageBoxImage.None and show no icon.
            var flags = MessageBoxImage.None;

            switch (level)
            {
                case LogLevel.Debug:
                    flags = MessageBoxImage.Asterisk;
                    break;

                case LogLevel.Warn:
                    flags = MessageBoxImage.Exclamation;
                    break;

                case LogLevel.Error:
                    flags = MessageBoxImage.Hand;
                    break;

                case LogLevel.Fatal:
                    flags = MessageBoxImage.Hand;
                    break;
            }

            MessageBox.ShowAsync(header, default, additionalInfo, flags, null, null, null, null, null, false);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                Trace.WriteLine("OnStartup", "App");

                base.OnStartup(e);
                var splashScreenManager = SplashScreenManager.Create(() => new Splash(), null);
                splashScreenManager.Show(0, 5000, null, WindowStartupLocation.CenterOwner, true, InputBlockMode.None, 700);

                // The AppLinkInstance exists only if the constructor found a visible instance and
                // had arguments, so this instance either proxies or hands off and exits.
                if (appLink != null)
                {
                    // The first argument after the executable path selects the listening mode.
                    if (e.Args.Length > 0 && e.Args[0] == "proxy")
                    {
                        AppLinkInstance.Listen();
                    }
                    else
                    {
                        // The full command line goes to the running instance, and this process
                        // exits before logging or windows are set up.
                        appLink.SendBringToForeground(Environment.CommandLine);
                        Environment.Exit(0);
                    }
                }

                // The check is case-insensitive, so "MemoryLog" also turns on the memory appender.
                // The setting can enable it without any argument.
                LogDesktop.AddMemoryAppender = Environment.GetCommandLineArgs().Any(arg => arg.ToLower() == "memorylog".ToLower())
                                               || General.Settings.Logging.UseMemoryAppender;
                LogDesktop.Initialize("", null);

                VelrinexLog.ShowLogOnUi += ShowLogOnUi;

                this.LogInfo("Client starts...", null, "App.xaml.cs");
                General.ShowMinimized = false;
                Program.Start();

                AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
                AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;
                Current.Dispatcher.UnhandledException += DispatcherOnUnhandledException;
                Current.DispatcherUnhandledException += DispatcherOnUnhandledException;

                Theme theme;
                // Registering only when the name is absent avoids a second registration of the
                // same name. Single assumes exactly one theme has that name.
                if (Theme.Themes.All(t => t.Name != "CustomTheme"))
                {
                    theme = new Theme("CustomTheme", "CustomThemeAssembly", "Custom", null, null, null);
                    theme.AssemblyName = "CustomThemeAssembly";
                    Theme.RegisterTheme(theme);
                }
                else
                {
                    theme = Theme.Themes.Single(t => t.Name == "CustomTheme");
                }

                if (Theme.Themes.All(t => t.Name != "CustomThemeDark"))
                {
                    // When the dark theme is registered here, theme is reassigned to it, so the
                    // theme given to the main window is whichever was assigned last.
                    theme = new Theme("CustomThemeDark", "CustomThemeDarkAssembly", "Custom", null, null, null);
                    theme.AssemblyName = "CustomThemeDarkAssembly";
                    Theme.RegisterTheme(theme);
                }

                ApplicationThemeHelper.ApplicationThemeName = General.ThemeName;

                Trace.WriteLine("Creating main window...");
                var mainWindow = new MainWindowV2();
                ThemeManager.SetTheme(mainWindow, theme);
                mainWindow.Show();

                // Reached only after the main window is shown. On failure the catch shuts down
                // instead.
                splashScreenManager.Close();
            }
            catch (Exception exx)
            {
                this.LogException(exx, "App.xaml.cs");
                Shutdown();
            }
        }

        private void OnAssemblyLoad(object? _, AssemblyLoadEventArgs args)
        {
            Trace.WriteLine($"Assembly loaded: {args.LoadedAssembly.GetName().Name}");
        }

        private void DispatcherOnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs)
        {
            this.LogException(dispatcherUnhandledExceptionEventArgs.Exception, "App.xaml.cs");
        }

        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is cast to Exception. Once this handler returns, the runtime still
            // goes on with its normal handling of the unhandled exception.
            this.LogException((Exception)unhandledExceptionEventArgs.ExceptionObject, "App.xaml.cs");
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.LogException(e.Exception, "App.xaml.cs");

            if ((e.Exception is ServerExceptionReinitialize) && showReinitializeMessage)
            {
                showReinitializeMessage = false;
                // Shown with the blocking WPF MessageBox, so Shutdown runs only after the user
                // closes it.
                System.Windows.MessageBox.Show(Velrinex.Client.Properties.Resources.ServerRestarted, "apptalk", MessageBoxButton.OK, MessageBoxImage.Information);

                if (Current != null)
                {
                    Current.Shutdown();
                }
            }

            // Set for every exception, so dispatcher errors are logged without ending the app,
            // unless the reinitialize branch above shut it down.
            e.Handled = true;
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // Any exception from Stop is caught and logged, so shutdown still goes ahead.
                Program.Stop();
            }
            catch (Exception exx)
            {
                this.LogException(exx, "App.xaml.cs");
            }
        }
    }
}
