/*
 * Runs the login form. ButtonLogin_Click checks the user name against the selected authentication
 * mode and builds an AuthInfo. It then calls LoginWithGuidAsync, which refuses a live duplicate
 * session, resets the connection, picks a client Guid and calls mainWindow.DoLogin. The shared
 * errorMessage field carries the result: empty means success. AfterLogin then either hands over to
 * mainWindow.AfterSuccessfullyLogin or shows the error and re-enables the button. A successful
 * login is stored as the selected saved login. Other members fill the server list, set focus and
 * warm up control types on a low-priority STA thread.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Client.Version_2;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Windows;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Velrinex.Client.Windows.Controls;
using System.Threading;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Logging;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaction logic for VelrinexLogin.xaml
    /// </summary>
    public partial class VelrinexLogin : UserControl
    {
        /// <summary>
        /// Runs the static constructor of every type in the assembly. The runtime runs each one at
        /// most once, so calling this again is cheap. GetTypes throws ReflectionTypeLoadException
        /// if any type cannot be loaded.
        /// </summary>
        private void RegisterAssemblyTypes(Assembly assembly)
        {
            foreach (Type ct in assembly.GetTypes())
            {
                RuntimeHelpers.RunClassConstructor(ct.TypeHandle);
            }
        }

        private void StartStaBackgroundThread()
        {
            // These two constructors run on the calling thread, with null arguments, before the
            // background thread starts.
            new VelrinexControlField(null, null);
            new VelrinexDetailViewEx(null, null, null, null, null);

            // WPF objects may only be created on STA threads, so the apartment state is set, which
            // must happen before Start. Lowest priority keeps RegisterControlTypes from competing
            // with the UI thread.
            Thread staThread = new Thread(RegisterControlTypes);
            staThread.Priority = ThreadPriority.Lowest;
            staThread.SetApartmentState(ApartmentState.STA);
            staThread.Start();
        }

        private void SelectLastServer(object sender, EventArgs e)
        {
            if (mainWindow.ComboBoxServer == null)
                return;

            // Overwrites the last item, which PopulateComboBoxServer always fills with
            // DefaultServerEntry. The list must not be empty, because the index Count - 1 would
            // then be -1.
            mainWindow.ComboBoxServer.Items[mainWindow.ComboBoxServer.Items.Count - 1] = DefaultServerEntry;
        }

        private async void OnLoadedAsync(object sender, RoutedEventArgs e)
        {
            TextBoxUsername.Focus();
        }

        private void ApplyPlaceholders()
        {
            // When a user name is already filled in, focus goes to the password box with its text
            // selected, so typing replaces it; otherwise the user name box gets focus.
            if (TextBoxUsername.Text != string.Empty)
            {
                TextBoxPassword.Focus();
                TextBoxPassword.SelectAll();
            }
            else
            {
                TextBoxUsername.Focus();
                TextBoxUsername.SelectAll();
            }
        }

        private void WaitForIdle(DependencyObject d)
        {
            // The empty callback is queued at ApplicationIdle, below input and render priority, so
            // it runs only after all pending higher-priority dispatcher work.
            InvokeOnDispatcher(d.Dispatcher, DispatcherPriority.ApplicationIdle, new DispatcherCallback(() => { }));
        }

        /// <summary>
        /// A name that matches neither pattern counts as plain. Windows mode accepts any name. AD
        /// user name mode needs a domain match, and Velrinex mode needs a plain name. Any other
        /// mode passes. A failure throws with a resource message; the method never returns false.
        /// Example: a name that matches only SimpleUserPattern is rejected in both AD user name
        /// mode and Velrinex mode.
        /// </summary>
        private bool ValidateAuthMode()
        {
            string username = TextBoxUsername.Text.Trim();
            bool isDomainUser = DomainUserPattern.Match(username).Success;
            bool isSimpleUser = SimpleUserPattern.Match(username).Success;
            bool isPlainUser = !isDomainUser && !isSimpleUser;

            // The selected item must be an AuthModeWrapper, because .Key is read from the as-cast
            // result without a null check.
            string authMode = (mainWindow.ComboBoxAuthentication.SelectedItem as AuthModeWrapper).Key;

            if (authMode == AuthModeWrapper.AuthModeAdWindows)
                return true;

            if (authMode == AuthModeWrapper.AuthModeAdUsername && !isDomainUser)
                throw new Exception(Properties.Resources.ErrorDomainUsernameRequired);

            if (authMode == AuthModeWrapper.AuthModeVelrinex && !isPlainUser)
                throw new Exception(Properties.Resources.ErrorUsernameWithoutDomainRequired);

            return true;
        }

        #region Login logic

        private async void ButtonLogin_Click(object sender, RoutedEventArgs e)
        {
            // The server box shows the saved login's address, which matches no entry's displayed
            // name, so without a chosen entry the login applied from the settings is used.
            LoginInfo loginInfo = mainWindow.ComboBoxServer.SelectedValue as LoginInfo ?? SelectedLogin;
            if (loginInfo == null)
                return;

            // The button stays disabled during the attempt. AfterLogin enables it again only on
            // failure, because on success control passes to the main window.
            ButtonLogin.IsEnabled = false;
            ButtonLogin.Content = Properties.Resources.Login2;

            // Cleared so that AfterLogin's empty check sees only errors from this attempt.
            errorMessage = "";
            TextBlockError.Visibility = System.Windows.Visibility.Collapsed;

            try
            {
                // A failed validation and any exception from the login end up as the message in
                // errorMessage; AfterLogin runs afterwards in every case.
                ValidateAuthMode();
                await login(loginInfo.ServerAddress, loginInfo.Port, new AuthInfo(TextBoxUsername.Text, (mainWindow.ComboBoxAuthentication.SelectedItem as AuthModeWrapper).Key, TextBoxPassword.Password));
            }
            catch (Exception xe)
            {
                errorMessage = xe.Message;
            }

            AfterLogin();
        }

        private async Task ProcessLoginInfoAsync(LoginInfo loginInfo = null)
        {
        }

        private async Task login(string server, int port, AuthInfo authInfo)
        {
            await LoginWithGuidAsync(server, port, authInfo, null);
        }

        public async Task LoginWithNewPassword(String password)
        {
            LoginInfo loginInfo = mainWindow.ComboBoxServer.SelectedValue as LoginInfo ?? SelectedLogin;
            if (loginInfo == null)
                return;

            await login(loginInfo.ServerAddress, loginInfo.Port, new AuthInfo(TextBoxUsername.Text, (mainWindow.ComboBoxAuthentication.SelectedItem as AuthModeWrapper).Key, password));
        }

        public async Task LoginWithWindowsUser()
        {
            LoginInfo loginInfo = mainWindow.ComboBoxServer.SelectedValue as LoginInfo ?? SelectedLogin;
            if (loginInfo == null)
                return;

            await login(loginInfo.ServerAddress, loginInfo.Port, new AuthInfo("", AuthModeWrapper.AuthModeAdWindows, ""));
        }

        private async Task LoginWithGuidAsync(string server, int port, AuthInfo authInfo, System.Nullable<Guid> clientGuid)
        {
            errorMessage = "";

            // The connector that is already signed in on this server and port as this user.
            IServerConnector old_finder = mainWindow.Connector;
            // The port is compared as text because LoginData keeps it as a string. For example,
            // port 8080 matches "8080" but not "08080".
            if (old_finder != null && old_finder.IsLoggedIn && old_finder.LoginData != null
                && old_finder.LoginData.Server == server && old_finder.LoginData.Port == port.ToString()
                && old_finder.LoginData.Username == authInfo.UserName)
            {
                if (!await ServerInterface.CheckConnectionState(old_finder))
                {
                    // A session that no longer answers is ended, and the login goes on.
                    ServerInterface.DeRegisterSession(old_finder);
                }
                else
                {
                    // Returning with errorMessage set means AfterLogin shows this text and the
                    // connection is not reset.
                    errorMessage = Properties.Resources.ErrorAlreadyLoggedInAsSelectedUser;
                    return;
                }
            }
            // A session of other credentials on the connector is ended before it signs in again.
            mainWindow.ResetConnection();
            System.Nullable<Guid> clientGuidLaunch = clientGuid;

            // Without a given client, the client stored with the selected login is taken.
            if (!clientGuid.HasValue && Guid.TryParse(mainWindow.LoginInfoHandler?.Selected?.CompanyClient, out Guid storedClient))
                clientGuidLaunch = storedClient;

            string loginError;
            // A null Guid and Guid.Empty both mean no client, and null is passed to DoLogin. A
            // stored CompanyClient that cannot be parsed leaves the value null.
            if (!clientGuidLaunch.HasValue || clientGuidLaunch == Guid.Empty)
            {
                loginError = await mainWindow.DoLogin(server, port, mainWindow.GetSelectedLanguage(), authInfo, null);
            }
            else
            {
                loginError = await mainWindow.DoLogin(server, port, mainWindow.GetSelectedLanguage(), authInfo, clientGuidLaunch.Value);
            }
            // Only an exact string.Empty counts as success; a null return from DoLogin counts as
            // failure.
            bool success = loginError == string.Empty;

            if (success)
            {
                SaveLastLogin(server, port.ToString(), mainWindow.GetSelectedLanguage().LanguageCode, authInfo.UserName ?? string.Empty);
                // Runs after SaveLastLogin has changed SelectedDisplayedName. The authentication
                // mode is written to the Selected entry and then saved again.
                mainWindow.LoginInfoHandler.Selected.AuthenticationType = (mainWindow.ComboBoxAuthentication.SelectedItem as AuthModeWrapper)?.Key;
                mainWindow.LoginInfoHandler.PersistData();

            }
            else
            {
                // Whatever error DoLogin returned is replaced by this one fixed message.
                errorMessage = Properties.Resources.ErrorCouldNotConnectInvalidPassword;
            }
        }

        #endregion

        /// <summary>
        /// Keeps the server, port, language and user of a login in the saved logins (adding them
        /// when no saved login has that server, port and user) and selects that login, so that
        /// the next start offers it first. The password is not kept here.
        /// </summary>
        private void SaveLastLogin(string server, string port, string language, string username)
        {
            LoginInfoHandlerDesktop settings = mainWindow.LoginInfoHandler;
            // The port arrives as text produced by port.ToString(), so int.Parse turns it back
            // into the same number.
            int portNumber = int.Parse(port);
            LoginInfo storedLogin = settings.GetEquivalent(server, portNumber, username);
            if (storedLogin == null)
            {
                // After adding, the entry is fetched back through GetEquivalent, and that instance
                // is the one whose LanguageCode and displayed name are used below.
                settings.Add(new LoginInfo { ServerAddress = server, Port = portNumber, Username = username }, null, false);
                storedLogin = settings.GetEquivalent(server, portNumber, username);
            }
            storedLogin.LanguageCode = language;
            settings.SelectedDisplayedName = storedLogin.LoginInfoDisplayedName;
            settings.PersistData();
        }

        private void AfterLogin()
        {
            // An empty errorMessage means success. An exception from AfterSuccessfullyLogin is
            // only logged, and the login button then stays disabled.
            if (errorMessage == string.Empty)
            {
                try
                {
                    mainWindow.AfterSuccessfullyLogin();
                }
                catch (Exception xe)
                {
                    this.LogException(xe, "");
                    Debug.WriteLine(xe.ToString());
                }
                return;
            }

            TextBlockError.Visibility = System.Windows.Visibility.Visible;
            TextBlockError.Text = errorMessage;
            // The layout is forced at once so the error text appears before the button is enabled
            // again.
            UpdateLayout();
            ButtonLogin.IsEnabled = true;
            ButtonLogin.Content = Properties.Resources.Login;
        }

        internal void PopulateComboBoxServer()
        {
            // The flag is false while the items are rebuilt, so code that checks isServerListReady
            // can tell that the list is changing during Clear and Add.
            isServerListReady = false;

            mainWindow.ComboBoxServer.Items.Clear();

            foreach (LoginInfo loginInfo in mainWindow.LoginInfoHandler.LoginInfoList)
                mainWindow.ComboBoxServer.Items.Add(loginInfo);

            // DefaultServerEntry is always added last; SelectLastServer depends on that position.
            mainWindow.ComboBoxServer.Items.Add(DefaultServerEntry);
            mainWindow.ComboBoxServer.DisplayMemberPath = nameof(LoginInfo.LoginInfoDisplayedName);

            isServerListReady = true;
        }

        private object CreateDefaultStore()
        {
            // Wraps the default server name resource in a ValueHolder.
            return new ValueHolder<string>(Properties.Resources.DefaultServerName);
        }
    }
}
