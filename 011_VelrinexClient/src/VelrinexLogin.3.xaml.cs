using Velrinex.Client.Common.Login;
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
        private void RegisterAssemblyTypes(Assembly assembly)
        {
            foreach (Type ct in assembly.GetTypes())
            {
                RuntimeHelpers.RunClassConstructor(ct.TypeHandle);
            }
        }

        private void StartStaBackgroundThread()
        {
            new VelrinexControlField(null, null);
            new VelrinexDetailViewEx(null, null, null, null, null);

            Thread staThread = new Thread(RegisterControlTypes);
            staThread.Priority = ThreadPriority.Lowest;
            staThread.SetApartmentState(ApartmentState.STA);
            staThread.Start();
        }

        private void SelectLastServer(object sender, EventArgs e)
        {
            if (mainWindow.ComboBoxServer == null)
                return;

            mainWindow.ComboBoxServer.Items[mainWindow.ComboBoxServer.Items.Count - 1] = DefaultServerEntry;
        }

        private async void OnLoadedAsync(object sender, RoutedEventArgs e)
        {
            TextBoxUsername.Focus();
        }

        private void ApplyPlaceholders()
        {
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
            InvokeOnDispatcher(d.Dispatcher, DispatcherPriority.ApplicationIdle, new DispatcherCallback(() => { }));
        }

        private bool ValidateAuthMode()
        {
            string username = TextBoxUsername.Text.Trim();
            bool isDomainUser = DomainUserPattern.Match(username).Success;
            bool isSimpleUser = SimpleUserPattern.Match(username).Success;
            bool isPlainUser = !isDomainUser && !isSimpleUser;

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
            LoginInfo loginInfo = mainWindow.ComboBoxServer.SelectedValue as LoginInfo;
            if (loginInfo == null)
                return;

            ButtonLogin.IsEnabled = false;
            ButtonLogin.Content = Properties.Resources.Login2;

            errorMessage = "";
            TextBlockError.Visibility = System.Windows.Visibility.Collapsed;

            try
            {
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
            LoginInfo loginInfo = mainWindow.ComboBoxServer.SelectedValue as LoginInfo;
            if (loginInfo == null)
                return;

            await login(loginInfo.ServerAddress, loginInfo.Port, new AuthInfo(TextBoxUsername.Text, (mainWindow.ComboBoxAuthentication.SelectedItem as AuthModeWrapper).Key, password));
        }

        public async Task LoginWithWindowsUser()
        {
            LoginInfo loginInfo = mainWindow.ComboBoxServer.SelectedValue as LoginInfo;
            if (loginInfo == null)
                return;

            await login(loginInfo.ServerAddress, loginInfo.Port, new AuthInfo("", AuthModeWrapper.AuthModeAdWindows, ""));
        }

        private async Task LoginWithGuidAsync(string server, int port, AuthInfo authInfo, System.Nullable<Guid> clientGuid)
        {
            errorMessage = "";

            VelrinexRemoteUser old_finder;
            if ((old_finder = VelrinexRemoteUsers.Users.FirstOrDefault(c => c.VelrinexServer.Connection != null && c.VelrinexServer.Connection.IPAddress == server && c.VelrinexServer.MainPort == port && (c.VelrinexServer.Connection as VelrinexTcpClientConnection).IsConnected && c.Username == authInfo.UserName)) != null)
            {
                if (!old_finder.VelrinexServer.CheckIsAlive())
                {
                    if (!old_finder.VelrinexServer.TestConnectionAlive() && !VelrinexRemoteUsers.RemoveUser(old_finder))
                    {
                        errorMessage = "Error reconnecting session. This problem can also happen after a password change.";
                        return;
                    }
                }
                else
                {
                    errorMessage = Properties.Resources.ErrorAlreadyLoggedInAsSelectedUser;
                    return;
                }
            }
            System.Nullable<Guid> clientGuidLaunch = clientGuid;

            var serverCookie = new VelrinexConnectionCookie()
            {
                IpAddress = server,
                MainPort = port,
                DataPort = -1
            };

            if (!clientGuid.HasValue)
                foreach (var cookie in VelrinexRemoteUsers.Cookies)
                    if (cookie.Server == null)
                        clientGuidLaunch = cookie.ServerCookie.ClientGuidLaunch;

            VelrinexServer velrinexServer = new VelrinexServer(mainWindow.VelrinexServer.LinkUpdateCheckerTask ,mainWindow.VelrinexServer.GitLabORM ,mainWindow.VelrinexServer.SuppressSaveTaskScheduling
                ,mainWindow.VelrinexServer.SuppressSaveExternalStorageTaskSchuling ,mainWindow.VelrinexServer.UserActivityLogHandler, server, port, new ConnectToServer());
            VelrinexRemoteUser user = new VelrinexRemoteUser(velrinexServer);

            bool success;
            if (!clientGuidLaunch.HasValue || clientGuidLaunch == Guid.Empty)
            {
                success = await user.Login(mainWindow.VelrinexServer, serverCookie, mainWindow.SettingsLogger, null, authInfo);
            }
            else
            {
                success = await user.ReLogin(mainWindow.VelrinexServer, serverCookie, mainWindow.SettingsLogger, null, clientGuidLaunch.Value);
            }

            if (success)
            {
                InternalSettingsHandler.Instance.Settings.Username = authInfo.UserName;
                InternalSettingsHandler.Instance.Settings.Password = authInfo.Password;
                InternalSettingsHandler.Instance.Settings.AuthMode = authInfo.AuthMode;
                InternalSettingsHandler.Instance.Server.ResetOfflineAccessUsers();
                InternalSettingsHandler.Instance.Save();

            }
            else
            {
                errorMessage = Properties.Resources.ErrorCouldNotConnectInvalidPassword;
            }
        }

        #endregion

        private void AfterLogin()
        {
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
            UpdateLayout();
            ButtonLogin.IsEnabled = true;
            ButtonLogin.Content = Properties.Resources.Login;
        }

        internal void PopulateComboBoxServer()
        {
            ymZ0BYule7 = false;

            mainWindow.ComboBoxServer.Items.Clear();

            foreach (LoginInfo loginInfo in Settings.Servers)
                mainWindow.ComboBoxServer.Items.Add(loginInfo);

            mainWindow.ComboBoxServer.Items.Add(DefaultServerEntry);
            mainWindow.ComboBoxServer.DisplayMemberPath = "DisplayName";

            ymZ0BYule7 = true;
        }

        private object CreateDefaultStore()
        {
            return new ValueHolder<string>(Properties.Resources.DefaultServerName);
        }
    }
}
