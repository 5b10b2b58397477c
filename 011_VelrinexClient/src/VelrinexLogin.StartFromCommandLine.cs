/*
 * Start reads launch arguments, registry values and stored logins, then builds the server
 * connection and fills the login form from them. Each argument is checked against five prefixes
 * from StringResources, and the matching values go into the fields pendingUsername, savedPassword,
 * defaultPort, pendingPassword and cachedUsername. Start then creates a ServerConnector, points
 * its BaseUrl at a registry or default address, and hands it to mainWindow and the shared service
 * container. Next it picks a stored login, sets the culture and fills the server, port, username
 * and password controls. The combo box handler is attached only after that, and
 * FinishInitialization runs last.
 */
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ServerInterface;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaction logic for VelrinexLogin.xaml
    /// </summary>
    public partial class VelrinexLogin : UserControl
    {
        private void Start()
        {
            string[] args = Environment.GetCommandLineArgs();
            // Every argument is tested against all five prefixes, including args[0], which is the
            // program path. If the same prefix appears twice, the later argument overwrites the
            // earlier value.
            for (int index = 0; index < args.Length; index++)
            {
                string argument = args[index];
                string prefix = StringResources.GetString(5912);
                // An argument must be strictly longer than the prefix, so a bare prefix with no
                // value is ignored. Only the argument's head is lowercased, so a prefix holding
                // capitals never matches. For a 3-character prefix and a 10-character argument,
                // Substring(3, 7) takes the last 7 characters, keeping their case.
                if ((argument.Length > prefix.Length)
                    && (argument.Substring(0, prefix.Length).ToLower() == prefix))
                {
                    pendingUsername = argument.Substring(prefix.Length, argument.Length - prefix.Length);
                }

                prefix = StringResources.GetString(5930);
                if ((argument.Length > prefix.Length)
                    && (argument.Substring(0, prefix.Length).ToLower() == prefix))
                {
                    savedPassword = argument.Substring(prefix.Length, argument.Length - prefix.Length);
                }

                prefix = StringResources.GetString(5952);
                if ((argument.Length > prefix.Length)
                    && (argument.Substring(0, prefix.Length).ToLower() == prefix))
                {
                    defaultPort = argument.Substring(prefix.Length, argument.Length - prefix.Length);
                }

                prefix = StringResources.GetString(5966);
                if ((argument.Length > prefix.Length)
                    && (argument.Substring(0, prefix.Length).ToLower() == prefix))
                {
                    pendingPassword = argument.Substring(prefix.Length, argument.Length - prefix.Length);
                }

                prefix = StringResources.GetString(5988);
                if ((argument.Length > prefix.Length)
                    && (argument.Substring(0, prefix.Length).ToLower() == prefix))
                {
                    cachedUsername = argument.Substring(prefix.Length, argument.Length - prefix.Length);
                }
            }

            isInitialized = args.Any(argument => argument == Client_Constants.LOGIN_COMMANDLINE_ARGUMENT);
            isUpdatingPorts = args.Any(argument => argument == Client_Constants.PORT_COMMANDLINE_ARGUMENT);
            isInitialized = true;
            isUpdatingPorts = true;

            // The resource default address is used unless the registry supplies both a host and a
            // port.
            string serverAddress = StringResources.GetString(6010);
            // Registry.GetValue returns null here when the key or value is missing, and ?.ToString
            // keeps that null.
            object hostValue = Registry.GetValue(StringResources.GetString(6028), StringResources.GetString(6158), null);
            string host = hostValue?.ToString();
            object portValue = Registry.GetValue(StringResources.GetString(6028), StringResources.GetString(6184), null);
            string port = portValue?.ToString();
            if ((!string.IsNullOrEmpty(host))
                && (!string.IsNullOrEmpty(port)))
            {
                // The same separator joins the protocol and the address at 82.
                serverAddress = host + StringResources.GetString(5040) + port;
            }

            ServerConnector connector = new ServerConnector();
            connector.BaseUrl = Client_Constants.PROTOCOL + StringResources.GetString(5040) + serverAddress;
            mainWindow.Connector = connector;
            // Registered for DocumentManager (021), in the container Program.Start handed the toolkit.
            var services = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<System.ComponentModel.Design.IServiceContainer>();
            // Removing any earlier registration before adding leaves one IServerConnector entry,
            // and it points at this connector.
            services.RemoveService(typeof(IServerConnector));
            services.AddService(typeof(IServerConnector), connector);
            connector.SspiSessionBuilder = new SspiSessionBuilder();

            LoginInfo selectedLogin = null;
            // Gives the connector non-null LoginData even when no login is selected below, so that
            // 130, 134 and 165 can read it.
            connector.LoginData = new LoginData();
            LoginInfo lastLogin = mainWindow.LoginInfoHandler.Selected;
            if (lastLogin != null)
            {
                // The last login counts only if it has an address, a non-zero port or a username.
                if ((!string.IsNullOrEmpty(lastLogin.ServerAddress))
                    || (lastLogin.Port != 0)
                    || (!string.IsNullOrEmpty(lastLogin.Username)))
                {
                    selectedLogin = lastLogin;
                    mainWindow.ComboBoxServer.Text = lastLogin.ServerAddress;
                }
            }

            // The list is reloaded from storage before the stored selection or first entry is
            // chosen.
            mainWindow.LoginInfoHandler.ReadData();
            if ((mainWindow.LoginInfoHandler.LoginInfoList != null)
                && (mainWindow.LoginInfoHandler.LoginInfoList.Count > 0))
            {
                // The stored selection, when one is set, wins over the first stored login, and
                // either replaces the last login chosen above.
                selectedLogin = mainWindow.LoginInfoHandler.Selected ?? mainWindow.LoginInfoHandler.LoginInfoList[0];
            }

            if (selectedLogin != null)
            {
                LoginData loginData = new LoginData();
                loginData.Server = selectedLogin.ServerAddress;
                int selectedPort = selectedLogin.Port;
                // The int port becomes text, so a port of 0 shows as "0".
                loginData.Port = selectedPort.ToString();
                loginData.Username = selectedLogin.Username;
                // The password is never taken from a stored login and always starts empty.
                loginData.Password = string.Empty;
                loginData.Database = selectedLogin.Database;
                loginData.Language = selectedLogin.LanguageCode;
                connector.LoginData = loginData;
            }

            mainWindow.LoginInfoHandler.ReadData();
            // A non-empty savedPassword is used as the culture name and also stored as the
            // connector language. Otherwise the language of the chosen login is used. CultureInfo
            // throws CultureNotFoundException for a name it does not know.
            if (savedPassword != string.Empty)
            {
                ClientResources.Culture = new CultureInfo(savedPassword);
                connector.LoginData.Language = savedPassword;
            }
            else
            {
                ClientResources.Culture = new CultureInfo(connector.LoginData.Language);
            }
            // Runs only after ClientResources.Culture is set, so the texts are applied in the
            // chosen language.
            ApplyLanguage();

            // A non-empty pendingUsername clears the selected login and puts its text into the
            // server box in place of the stored address.
            if (pendingUsername.Length > 0)
            {
                SelectedLogin = null;
                mainWindow.ComboBoxServer.Text = pendingUsername;
            }

            // defaultPort overrides the login's port. With no LoginData, ?. leaves the port box
            // null.
            if (defaultPort.Length > 0)
            {
                mainWindow.TextBoxPort.Text = defaultPort;
            }
            else
            {
                mainWindow.TextBoxPort.Text = connector.LoginData?.Port;
            }

            // The selection is applied before the handler is attached, so setting it here does not
            // raise ComboBoxServer_SelectionChanged.
            SelectedLogin = selectedLogin;
            mainWindow.ComboBoxServer.ItemsSource = mainWindow.LoginInfoHandler.LoginInfoList;
            mainWindow.ComboBoxServer.SelectionChanged += ComboBoxServer_SelectionChanged;

            // pendingUsername decides which source fills the username box.
            if (pendingUsername.Length > 0)
            {
                TextBoxUsername.Text = pendingPassword;
            }
            else
            {
                TextBoxUsername.Text = connector.LoginData.Username;
            }

            // A username that is empty or only whitespace is replaced by resource 6206.
            if (TextBoxUsername.Text.Trim().Length == 0)
            {
                TextBoxUsername.Text = StringResources.GetString(6206);
            }

            // Whitespace is trimmed only for the test, and cachedUsername is assigned untrimmed.
            if (cachedUsername.Trim().Length > 0)
            {
                TextBoxPassword.Password = cachedUsername;
            }

            // Path icons are turned on only when both flags are true.
            if ((isInitialized)
                && (isUpdatingPorts))
            {
                IconsConstants.PathIconsEnabled = true;
            }

            // Runs last, after every control has been filled and the handler attached.
            FinishInitialization();
        }
    }
}
