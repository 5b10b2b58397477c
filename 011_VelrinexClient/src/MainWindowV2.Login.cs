using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Exceptions;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Windows;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.WaitIndicatorDialogBox;

namespace Velrinex.Client;

public partial class MainWindowV2
{
    internal bool IsLogin => GridMain.Children.Contains(loginWindow);

    public void SetTileContainerVisibility(Visibility visibility)
    {
        dockControl.Visibility = visibility;
    }
    

    /// <summary>
    /// The dialog is created once and reused on later calls.
    /// </summary>
    private void ShowWaitDialog()
    {
        if (waitDialog == null)
        {
            waitDialog = new WaitDialogBox();
        }

        waitDialog.Open(this);
    }

    /// <summary>
    /// Hides the dialog (its pair to Open), so that the one dialog can be shown again.
    /// </summary>
    private void CloseWaitDialog()
    {
        waitDialog.Hide();
    }

    public VelrinexDesktop? ActiveDesktop
    {
        get => activeDesktop;
        // The window buttons are refreshed only when a different desktop instance is set; Activate
        // runs on every non-null assignment, even when the same desktop is set again.
        private set
        {
            var changed = !ReferenceEquals(activeDesktop, value);
            activeDesktop = value;
            if (changed)
            {
                var mainWindow = this;
                mainWindow.UpdateWindowButtonsState(new WindowButtonsUpdateParams
                {
                    ActualizeDxTileContainer = true
                });
            }

            if (activeDesktop != null)
                activeDesktop.Activate();
        }
    }

    /// <summary>
    /// The server address in the server box (a saved login's server when one is chosen).
    /// </summary>
    internal string SelectedServer
    {
        get => ComboBoxServer.Text;
        set => ComboBoxServer.Text = value;
    }

    /// <summary>
    /// Checks after a login that the signed-in user works in a client (reading the user's data
    /// again from the server when refresh is set); without one, ClientNotSetException tells the
    /// login to have the client chosen.
    /// </summary>
    internal async Task ValidateServer(bool refresh)
    {
        Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo activeUser = await Connector.GetActiveUserData(refresh).ConfigureAwait(true);
        if (string.IsNullOrEmpty(activeUser?.ActiveClient))
            throw new Velrinex.Client.Exceptions.ClientNotSetException("No client is selected for the user.");
    }

    /// <summary>
    /// Ends the connector's session before the login signs in again with other credentials; the
    /// connector itself is kept for the next login.
    /// </summary>
    internal void ResetConnection()
    {
        if (Connector != null && Connector.IsLoggedIn)
            Velrinex.Client.Windows.ServerInterface.ServerInterface.DeRegisterSession(Connector);
    }

    /// <summary>
    /// Signs in on the server at the given address and port: the connector the login view made
    /// (a new one when there is none) gets a REST client for that address, reads the server's
    /// information, registers a session with the user and password, or with the Windows account
    /// for Windows sign-in, and fills the session's server data cache. The signed-in connector
    /// stays in Connector. Returns an empty text when the login succeeded, else the reason it
    /// failed; an expired password also opens the form to change it.
    /// </summary>
    internal async Task<string> DoLogin(string server, int port, Language language, AuthInfo authInfo, Guid? clientGuid)
    {
        try
        {
            ServerConnector connector = Connector as ServerConnector ?? new ServerConnector();
            // An address that starts with http:// or https:// keeps its protocol; any other is
            // reached over http.
            connector.ServiceClient = new RestServiceClient(server, port, false);
            await connector.GetServerInfo().ConfigureAwait(true);

            string password = authInfo.Password == null
                ? string.Empty
                : Velrinex.Client.Common.Utility.SecurityExtensions.SecureStringToString(authInfo.Password);
            string languageCode = (language ?? LanguageHelper.DefaultLanguage).LanguageCode;
            connector.LoginData = new LoginData
            {
                ClientType = "Desktop",
                IsDesktopClient = true,
                Username = authInfo.UserName,
                Password = password,
                Server = server,
                Port = port.ToString(),
                Language = languageCode
            };

            if (authInfo.AuthMode == AuthMode.WindowsAuthentication)
            {
                await connector.RegisterSessionWithSspi(connector.LoginData.Database, connector.LoginData.AutomaticLogoffAfter,
                    languageCode, "Desktop", clientGuid).ConfigureAwait(true);
            }
            else
            {
                await connector.Login(connector.LoginData.Database, connector.LoginData.AutomaticLogoffAfter, authInfo.UserName,
                    password, languageCode, "Desktop", clientGuid).ConfigureAwait(true);
            }

            // The session's server data cache (tables, users, the active user and client, texts) is
            // filled once the session is registered, as the server interface does after
            // RegisterSession.
            await new Velrinex.Client.Common.ServerConnector.Cache.ServerDataFetcher(connector).FetchUserInfosIntoCache().ConfigureAwait(true);
            // The client-wide App translates the server's texts in the login's language through the
            // signed-in connector.
            Velrinex.Client.Common.App.App.Init(new Velrinex.Client.Windows.Basics.DesktopClientSettings { UILanguage = language ?? LanguageHelper.DefaultLanguage }, connector);

            Connector = connector;
            return string.Empty;
        }
        catch (Exception ex)
        {
            Velrinex.Client.Common.Logging.Log.Error(this, ex, "Login failed");
            // A user whose password has expired is signed in only to change it: the form for the new
            // password is shown over the login view.
            if (ex is Velrinex.Client.Common.ServerConnector.Exceptions.PasswordExpiredException)
                await HandleExpiredPassword(authInfo.UserName);
            return ex.Message;
        }
    }

    /// <summary>
    /// First throws InvalidOperationException when no saved client setting matches the current
    /// login. The stored list and the current login are both updated before saving, so they hold
    /// the same client.
    /// </summary>
    public void SaveClientToSettings(string clientGuid)
    {
        LoginInfoHandler.ClientSettingsXml.ClientSettings.First(IsSettingMatchingLogin).CompanyClient = clientGuid;
        LoginInfoHandler.Selected.CompanyClient = clientGuid;
        LoginInfoHandler.PersistData();
    }

    /// <summary>
    /// Determines whether the setting belongs to the logged in user.
    /// </summary>
    /// <param name="setting">The setting.</param>
    private bool IsSettingMatchingLogin(SettingXml setting)
    {
        // Ordinal, case-sensitive comparison; two nulls count as a match.
        return string.Equals(setting.SettingsName, LoginInfoHandler.Selected.LoginInfoDisplayedName);
    }
}
