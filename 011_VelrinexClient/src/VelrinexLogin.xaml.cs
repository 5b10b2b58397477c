/*
 * Serves as the login view. It fills the user, password, port, server and authentication boxes of
 * both this view and the main window's settings panel from a chosen saved login. It saves the
 * settings panel back as the selected login and raises Login once sign-in succeeds. Menu look
 * comes from the local settings, and the authentication mode comes from the main window's box. The
 * view and the main window share state through the MainWindowV2 instance passed to the
 * constructor.
 */
using Common.Logging;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaction logic for VelrinexLogin.xaml
    /// </summary>
    public partial class VelrinexLogin : UserControl
    {
        #region Members
        private string errorMessage;

        private readonly MainWindowV2 mainWindow;

        // The command-line values start empty: Start reads their Length and compares them with
        // the empty text when no such argument is given.
        private string savedPassword = string.Empty;
        private string cachedUsername = string.Empty;
        private string defaultPort = string.Empty;
        private string pendingUsername = string.Empty;
        private string pendingPassword = string.Empty;

        private bool isInitialized = false;
        private bool isUpdatingPorts = false;

        #region Regex
        private static Regex DomainUserPattern = new Regex(
            @"^(https:\/\/)?([a-zA-Z0-9-_]+\.)*(?<ServerName>[a-z0-9-]+\.[a-z]+)$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
        );

        /// <summary>
        /// Matches only a whole string of one or more digits: "12345" matches, while "12a" and the
        /// empty string do not.
        /// </summary>
        private static Regex SimpleUserPattern = new Regex(
            @"^[0-9]+$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant
        );
        #endregion

        /// <summary>
        /// Null is an allowed value here, which the SelectedLogin setter relies on to clear the
        /// selection.
        /// </summary>
        [AllowNull]
        private Velrinex.Client.Common.Login.LoginInfo selectedLoginInfo;

        public bool CheckForCredentials;

        private bool waitingForConnection = false;
        private bool isAuthModeChanging = false;
        private bool isServerChanging = false;

        private bool isCredentialsLoaded;

        private object defaultServerEntry;

        /// <summary>
        /// False while the server box's list is refilled, true once it stands.
        /// </summary>
        private bool isServerListReady;
        #endregion

        /// <summary>
        /// Loads the view and reads the login given on the command line or stored last.
        /// </summary>
        public VelrinexLogin(MainWindowV2 mainWindow)
        {
            // Assigned before InitializeComponent and Start, so code they run already finds the
            // main window set.
            this.mainWindow = mainWindow;
            InitializeComponent();
            Start();
        }

        #region Properties
        public double MenuOpacity
        {
            // The stored setting is cast to double for binding as an opacity.
            get => ((double)LocalSettings.Instance.Settings.MenuOpacity);
        }

        public System.Windows.Media.Color MenuBackgroundColor
        {
            // The stored setting is cast to TileColor, turned into a brush by the wrapper, and
            // only the brush's color is returned.
            get =>
            new Velrinex.Client.Controls.Dashboard.Wrappers.ColorWrapper
            {
                Type = (TileColor)LocalSettings.Instance.Settings.MenuBackgroundColor
            }.ToBrush().Color;
        }

        /// <summary>
        /// Reads the mode from the AuthModeWrapper selected in the main window's authentication
        /// box, so an item of that type must be selected.
        /// </summary>
        public AuthMode AuthMode => (this.mainWindow.ComboBoxAuthentication.SelectedItem as AuthModeWrapper).AuthMode;

        public LoginInfo SelectedLogin
        {
            get => selectedLoginInfo;
            set
            {
                // Null or the same instance is only stored, so the boxes keep their current text
                // and edits to an already selected login are not overwritten.
                if (value == null || value == this.selectedLoginInfo)
                {
                    this.selectedLoginInfo = value;
                    return;
                }

                if (value.Username != null)
                {
                    this.mainWindow.TextBoxUsernameSettings.Text = value.Username;
                    this.TextBoxUsername.Text = value.Username;
                }

                // A port given on the command line wins over the saved one: with defaultPort
                // "8443" the box shows 8443 whatever value.Port is.
                this.mainWindow.TextBoxPort.Text = this.defaultPort.Length > 0
                    ? this.defaultPort
                    : value.Port.ToString();

                if (value.Password != null)
                {
                    // Converted to a plain string because both password boxes take their Password
                    // as a string.
                    string password = SecurityExtensions.SecureStringToString(value.Password);

                    this.mainWindow.TextBoxPasswordSettings.Password = password;
                    this.TextBoxPassword.Password = password;
                }

                if (value.ServerAddress != null)
                {
                    this.mainWindow.SelectedServer = value.ServerAddress;
                }

                // A login without an authentication type falls back to the Velrinex mode.
                if (value.AuthenticationType != null)
                {
                    this.mainWindow.SetAuthenticationType(value.AuthenticationType);
                }
                else
                {
                    this.mainWindow.SetAuthenticationType(AuthModeWrapper.AuthModeVelrinex);
                }

                // Stored last, so while the boxes are updated above the getter still returns the
                // previous login.
                this.selectedLoginInfo = value;
            }
        }
        #endregion

        #region Methods
        private LoginInfoHandlerDesktop GetLoginInfoHandler()
        {
            return this.mainWindow.LoginInfoHandler;
        }

        public void EnableUsernameAndPasswordBox(bool enable)
        {
            // Both boxes are switched together, so the user and password can never be edited
            // separately.
            TextBoxUsername.IsEnabled = enable;
            TextBoxPassword.IsEnabled = enable;
        }

        /// <summary>
        /// Raised once the user is logged in; the main window then loads the desktop.
        /// </summary>
        public event Action Login;

        private void OnLoginSucceeded()
        {
            // The null-conditional call makes raising the event a no-op when nothing is
            // subscribed.
            Login?.Invoke();
        }

        /// <summary>
        /// Shows the login view's texts in the culture chosen for the client.
        /// </summary>
        internal void ApplyLanguage()
        {
            // The culture is set before the resource is read, so Login is looked up in the
            // client's language.
            Properties.Resources.Culture = ClientResources.Culture;
            ButtonLogin.Content = Properties.Resources.Login;
        }

        /// <summary>
        /// Ends the start: the main window, disabled until the login view is ready, is enabled and
        /// the focus goes to the first empty box.
        /// </summary>
        private void FinishInitialization()
        {
            mainWindow.IsEnabled = true;
            ApplyPlaceholders();
        }

        /// <summary>
        /// Runs the static constructors of the control library's types ahead of their first use
        /// (on the background thread StartStaBackgroundThread starts).
        /// </summary>
        private void RegisterControlTypes()
        {
            // The assembly is found through VelrinexControlField, so every type in that control
            // library is included.
            RegisterAssemblyTypes(typeof(VelrinexControlField).Assembly);
        }

        private delegate void DispatcherCallback();

        /// <summary>
        /// Keeps the server, port and user of the settings panel (with the chosen language) as the
        /// selected saved login, which the login button then signs in to; the password is not kept
        /// (see SaveLastLogin).
        /// </summary>
        internal void SaveSettings()
        {
            // The arguments run server, port text, language code, then the settings panel's user
            // name, in the order SaveLastLogin takes them.
            this.SaveLastLogin(this.mainWindow.SelectedServer, this.mainWindow.TextBoxPort.Text,
                this.mainWindow.GetSelectedLanguage().LanguageCode, this.mainWindow.TextBoxUsernameSettings.Text);
            // Assigned to the field, not through SelectedLogin, so the boxes are not refilled from
            // the login just saved.
            this.selectedLoginInfo = this.mainWindow.LoginInfoHandler.Selected;
        }

        private static void InvokeOnDispatcher(Dispatcher dispatcher, DispatcherPriority priority, DispatcherCallback callback)
        {
            // Invoke is synchronous: the calling thread waits until the callback has run on the
            // dispatcher's thread at the given priority.
            dispatcher.Invoke(priority, callback);
        }

        /// <summary>
        /// The last entry of the server box, which stands for a server not saved yet.
        /// </summary>
        private object DefaultServerEntry => defaultServerEntry ??= CreateDefaultStore();

        #region Eventhandlers
        private void OnServerComboBoxLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The selection handler is attached to the main window's server box only when this box
            // has loaded.
            this.mainWindow.ComboBoxServer.SelectionChanged += new SelectionChangedEventHandler(ComboBoxServer_SelectionChanged);
        }
        #endregion
        #endregion
    }
}
