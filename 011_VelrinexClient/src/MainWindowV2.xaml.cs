/*
 * Main application window: a WPF window that starts on the login view and hosts the desktop's
 * docked tabs. Its fullscreen switch moves the selected tab's content out of the dock control into
 * the GridMain grid and back, with savedGridContent holding that content in between. The maximize
 * and normalize methods share saved window bounds through the local settings singleton, so
 * maximizing records the bounds that normalizing later restores. Event subscriptions are updated
 * without locks, and process-wide unhandled exceptions can be sent to the log through a static
 * handler.
 */
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Version_2;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.IO;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Thread = System.Threading.Thread;
using Timer = System.Timers.Timer;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for BackgroundChanged; the custom add and remove accessors replace it
        /// atomically.
        /// </summary>
        private RoutedEventHandler backgroundChangedHandler;

        /// <summary>
        /// Backing delegate for PropertyChanged, updated the same lock-free way as
        /// backgroundChangedHandler.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Height given to the template's GridMain grid when fullscreen ends and no saved layout
        /// exists.
        /// </summary>
        public static readonly double GridWindowBarHeight;

        private IActiveUserInfo activeUserInfo;

        private IServerConnector serverConnector;

        /// <summary>
        /// Backs Active; while false, ApplyPasswordStyles changes nothing.
        /// </summary>
        private bool isActive;

        private bool isFullscreenMode;

        /// <summary>
        /// Content of the selected dock tab while fullscreen is on, so it can go back into the tab
        /// when fullscreen ends; null otherwise.
        /// </summary>
        private object savedGridContent;

        private bool isSettingsOpen;

        private bool isLoggedIn;

        private string currentUri;

        public LoginInfoHandlerDesktop LoginInfoHandler;

        private readonly FormatConvertedBitmap formatBitmap;

        private readonly object instanceLock;

        private DispatcherTimer titleRefreshTimer;

        private List<Velrinex.Client.Common.Utils.Types.Language> languages;

        private bool customBackgroundEnabled;

        private Timer refreshTimer;

        private int lastPlayedIndex;

        /// <summary>
        /// Caret colour that ApplyPasswordStyles gives every PasswordBox and TextBox in this
        /// window.
        /// </summary>
        private Brush CaretBrushHostname;

        private TextBlock statusTextBlock;

        private VelrinexLogin loginWindow;

        private bool isAuthenticated;

        private Stopwatch startupStopwatch;

        private bool isDashboardVisible;

        internal Grid GridSetting;

        private VelrinexDashboard dashboard;

        private Velrinex.Client.Windows.Controls.WaitIndicatorDialogBox.WaitDialogBox waitDialog;

        private DesktopMenu desktopMenu;

        private DockControl dockControl;

        private bool WasMaximized;

        private bool isClosing;

        private static readonly object syncLock = new object();

        private int busyCount;

        private static readonly object SyncLock = new object();

        /// <summary>
        /// When true, leaving fullscreen keeps the template's GridMain height at 0 instead of
        /// GridWindowBarHeight.
        /// </summary>
        private bool hasSavedLayout;

        private TextBlock infoTextBlock;

        private IActiveClientInfo activeClientInfo;

        private bool closingStarted;

        private PopupMenu popupMenu;

        private double dragOffset;

        private VelrinexDesktop activeDesktop;

        private NetworkErrorHandler networkErrorHandler;

        private bool contentLoaded;

        private static MainWindowV2 currentInstance;

        /// <summary>
        /// Loads the view and shows the login in it; the desktop follows the login.
        /// </summary>
        public MainWindowV2()
        {
            // InitializeComponent builds the XAML-defined elements, so it runs before the steps
            // that use them.
            InitializeComponent();
            RegisterKeyHandlers();
            // Network errors of the signed-in connector are answered by this window's dialogs
            // (retry, reconnect, log off); while no session is signed in they are ignored.
            networkErrorHandler = new NetworkErrorHandler(this, Velrinex.Client.Common.ServerConnector.NetworkErrorManager.Instance);
            // The login view is set up last, after key handlers and network error handling are in
            // place.
            InitializeLoginView();
        }

        /// <summary>
        /// Win32 call that sets a window's caption directly through its handle, outside WPF's Title
        /// property.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SetWindowText(IntPtr hWnd, string text);

        /// <summary>
        /// Each call adds another subscription, so calling it twice logs every unhandled exception
        /// twice.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        public static void StartAppDomainHandler()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            // ToString includes the exception type, message, stack trace and inner exceptions, so
            // the log gets the full chain.
            Velrinex.Client.Common.Logging.Log.Error(typeof(MainWindowV2), ex.ToString(), null, "#V2_MAIN#");
        }

        private void ApplyPasswordStyles()
        {
            // Styles are only replaced while the window is marked active.
            if (!this.Active)
                return;

            Brush atype = CaretBrushHostname;

            // A Style added to Resources under its target type is an implicit style, so every
            // PasswordBox in this window's resource scope without its own style gets the caret
            // brush.
            Style tstyle = new Style(typeof(PasswordBox));
            tstyle.Setters.Add(new Setter(PasswordBox.CaretBrushProperty, atype));
            this.Resources[typeof(PasswordBox)] = tstyle;

            System.Windows.Style textBoxStyle = new System.Windows.Style(typeof(TextBox));
            textBoxStyle.Setters.Add(new Setter(TextBoxBase.CaretBrushProperty, atype));
            // Assigning by type key replaces any implicit TextBox style set earlier on this
            // window.
            this.Resources[typeof(TextBox)] = textBoxStyle;
        }

        public IServerConnector Connector
        {
            get
            {
                return this.serverConnector;
            }
            set
            {
                this.serverConnector = value;
            }
        }

        public bool Active
        {
            get
            {
                return this.isActive;
            }
            set
            {
                this.isActive = value;
            }
        }

        public bool FullscreenMode
        {
            get
            {
                return this.isFullscreenMode;
            }
            set
            {
                try
                {
                    // The flag and the active desktop's FullScreen are set first, so they change
                    // even if the layout work below throws.
                    this.isFullscreenMode = value;
                    this.ActiveDesktop.FullScreen = value;

                    if (value)
                    {
                        // The content is kept before being detached so that it can be reattached
                        // when fullscreen ends.
                        this.savedGridContent = this.dockControl.SelectedTab.Content;

                        Grid wo = this.Template.FindName("GridMain", this) as Grid;

                        if (wo != null)
                        {
                            // The template's GridMain grid is collapsed to zero height while
                            // fullscreen is on.
                            wo.Height = 0.0;
                        }

                        // A WPF element can have only one logical parent, so the tab must release
                        // the content before GridMain can take it.
                        this.dockControl.SelectedTab.Content = null;
                        this.dockControl.Visibility = Visibility.Collapsed;

                        if (this.savedGridContent != null)
                        {
                            this.GridMain.Children.Add(this.savedGridContent as UIElement);
                        }
                    }
                    else
                    {
                        // Leaving fullscreen reverses the steps above: the content leaves GridMain
                        // before the tab takes it back, again because of the single-parent rule.
                        this.GridMain.Children.Remove(this.savedGridContent as UIElement);
                        this.dockControl.Visibility = Visibility.Visible;
                        this.dockControl.SelectedTab.Content = this.savedGridContent;
                        this.savedGridContent = null;

                        Grid wo = this.Template.FindName("GridMain", this) as Grid;

                        if (wo != null)
                        {
                            // With a saved layout the bar stays at height 0; otherwise it gets
                            // GridWindowBarHeight back.
                            if (this.hasSavedLayout)
                            {
                                wo.Height = 0.0;
                            }
                            else
                            {
                                wo.Height = GridWindowBarHeight;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during the switch is shown to the user under the
                    // "DockControlExceptions" key rather than thrown to the caller.
                    VelrinexMessageBox.Show(this, "DockControlExceptions", ex, "");
                }
            }
        }

        private async void OpenUriAsync(string uri)
        {
            if (System.Windows.Application.Current != null)
            {
                // Dispatcher.Invoke blocks until the delegate has run on the application's UI
                // thread, so navigation happens on the thread that owns the windows.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate () { NavigateToUriAsync(uri); });
            }
            else
            {
                // Without a running Application there is no dispatcher, so navigation runs on the
                // calling thread.
                await NavigateToUriAsync(uri);
            }
        }

        /// <summary>
        /// Contains no await, so it runs to completion synchronously before the returned task is
        /// handed back.
        /// </summary>
        private async Task NavigateToUriAsync(string uri)
        {
            Velrinex.Client.Common.Logging.Log.Debug(this, $"ChangingWindow uri:{uri ?? "null"}", null, "#Main");

            if (uri != null)
            {
                // The URI is relative, for example a XAML page path in the application's
                // resources; LoadComponent builds the object it describes, and anything that is
                // not a Window yields null and nothing is shown.
                Window window = System.Windows.Application.LoadComponent(new Uri(uri, UriKind.Relative)) as Window;
                window?.Show();
            }
        }

        private void SetStatusText(string e)
        {
            // Sets the title of the application's main window, which may be a different window
            // from this instance.
            System.Windows.Application.Current.MainWindow.Title = e;
        }

        private IActiveUserInfo GetActiveUserInfo()
        {
            return this.activeUserInfo;
        }

        private void SetActiveUserInfo(IActiveUserInfo value)
        {
            this.activeUserInfo = value;
        }

        public event RoutedEventHandler BackgroundChanged
        {
            add
            {
                // Lock-free add: the new combined delegate is stored only if the field still holds
                // the value that was read; otherwise CompareExchange returns the newer value and
                // the loop retries on it. For example, if two threads add handlers at once, one
                // swap fails and that thread combines again with the other's result, so neither
                // handler is lost.
                RoutedEventHandler routedEventHandler = this.backgroundChangedHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = routedEventHandler;
                    RoutedEventHandler updated = (RoutedEventHandler)Delegate.Combine(previous, value);
                    routedEventHandler = Interlocked.CompareExchange(ref this.backgroundChangedHandler, updated, previous);
                }
                while (routedEventHandler != previous);
            }
            remove
            {
                // Lock-free remove, retried the same way as add; removing a handler that is not
                // subscribed leaves the delegate unchanged.
                RoutedEventHandler routedEventHandler = this.backgroundChangedHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = routedEventHandler;
                    RoutedEventHandler updated = (RoutedEventHandler)Delegate.Remove(previous, value);
                    routedEventHandler = Interlocked.CompareExchange(ref this.backgroundChangedHandler, updated, previous);
                }
                while (routedEventHandler != previous);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = propertyChangedEventHandler;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    propertyChangedEventHandler = Interlocked.CompareExchange(ref this.propertyChanged, updated, previous);
                }
                while (propertyChangedEventHandler != previous);
            }
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = propertyChangedEventHandler;
                    PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    propertyChangedEventHandler = Interlocked.CompareExchange(ref this.propertyChanged, updated, previous);
                }
                while (propertyChangedEventHandler != previous);
            }
        }

        /// <summary>
        /// Minimize Window.
        /// </summary>
        public void MinimizeWindow()
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Normalize Window to the last saved window bounds
        /// </summary>
        public void NormalizeWindow()
        {
            this.WindowState = WindowState.Normal;

            // Without saved bounds the window keeps whatever size and position WPF restores for
            // the Normal state.
            if (Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.NormalizedWindowSettings == null)
            {
                return;
            }

            this.Left = Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.NormalizedWindowSettings.Left;
            this.Top = Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.NormalizedWindowSettings.Top;
            this.Height = Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.NormalizedWindowSettings.Height;
            this.Width = Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.NormalizedWindowSettings.Width;
        }

        /// <summary>
        /// Maximize Window to Fill entire available screen.
        /// </summary>
        /// <param name="startup">Indicates startup when true</param>
        public void MaximizeWindow(bool startup = false)
        {
            // At startup the current RestoreBounds are not recorded, so bounds saved earlier stay
            // as the target for NormalizeWindow.
            if (!startup)
            {
                var resolution = new Velrinex.Client.Windows.Basics.NormalizedWindowSettings
                {
                    Left = this.RestoreBounds.Left,
                    Top = this.RestoreBounds.Top,
                    Height = this.RestoreBounds.Height,
                    Width = this.RestoreBounds.Width,
                };

                Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.NormalizedWindowSettings = resolution;
            }

            // After maximizing, the window is placed explicitly on the working area of the screen
            // holding its handle, which leaves out the taskbar.
            this.WindowState = WindowState.Maximized;

            System.Windows.Forms.Screen scr = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(this).Handle);

            System.Drawing.Rectangle workingArea = scr.WorkingArea;
            this.Top = workingArea.Top;
            this.Left = workingArea.Left;
            this.Height = workingArea.Height;
            this.Width = workingArea.Width;
        }

        /// <summary>
        /// Shows the dashboard (its tab becomes the active one, on the window's thread) and hands
        /// back the dashboard control.
        /// </summary>
        public async Task<VelrinexDashboard> ShowDashboardControl(VelrinexDesktop desktop)
        {
            // Awaiting InvokeAsync waits until GoToDashboard has run on the window's thread, so
            // dashboard is read only after that call has finished.
            await this.Dispatcher.InvokeAsync(this.GoToDashboard);
            return this.dashboard;
        }
    }
}
