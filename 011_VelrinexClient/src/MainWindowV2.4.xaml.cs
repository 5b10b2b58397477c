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

public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
{
    /// <summary>
    /// Must run after loginWindow has been created, because it binds to that window's controls;
    /// LoginAsync calls it only after the login window is initialised.
    /// </summary>
    private void WireSettingsBindings()
    {
        BindingOperations.ClearBinding(TextBoxUsernameSettings, TextBox.TextProperty);
        BindingOperations.ClearBinding(loginWindow.TextBoxUsername.TextBoxText, TextBox.TextProperty);
        TextBoxUsernameSettings.SetBinding(TextBox.TextProperty,new Binding($"{nameof(LoginInfoHandler)}.{nameof(LoginInfoHandler.Username)}")
        {
            Source = loginWindow.TextBoxUsername.TextBoxText,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });
        // Removing before adding keeps one subscription each even when this method runs more than
        // once.
        TextBoxPasswordSettings.PasswordChanged -= OnSettingsPasswordChanged;
        TextBoxPasswordSettings.PasswordChanged += OnSettingsPasswordChanged;
        loginWindow.TextBoxPassword.TextBoxText.PasswordChanged -= OnLoginPasswordChanged;
        loginWindow.TextBoxPassword.TextBoxText.PasswordChanged += OnLoginPasswordChanged;
    }

    /// <summary>
    /// isAuthenticated works as a re-entrancy guard here: copying the password into the other box
    /// raises that box's PasswordChanged, and without the flag the two handlers would call each
    /// other back and forth.
    /// </summary>
    private void OnLoginPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (isAuthenticated)
        {
            return;
        }

        isAuthenticated = true;
        TextBoxPasswordSettings.Password = ((PasswordBox)sender).Password;
        isAuthenticated = false;
    }
    
    /// <summary>
    /// Mirror of OnLoginPasswordChanged; both handlers share the same isAuthenticated flag so one
    /// copy triggers no echo.
    /// </summary>
    private void OnSettingsPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (isAuthenticated)
        {
            return;
        }

        isAuthenticated = true;
        loginWindow.TextBoxPassword.TextBoxText.Password = ((PasswordBox)sender).Password;
        isAuthenticated = false;
    }

    internal bool IsLogin => GridMain.Children.Contains(loginWindow);
    /// <summary>
    /// Preconditions: authInfo must be non-null or ArgumentNullException is thrown before any login
    /// work starts. Returns the client version once the login screen is up, not after the user has
    /// actually logged in.
    /// </summary>
    public async Task<string> Init(string servername,int port, Language language,AuthInfo authInfo, Guid? clientGuid)
    {
        if (authInfo == null)
            throw new ArgumentNullException(nameof(authInfo));
        m_language = language;
        await LoginAsync(servername,port,authInfo,language,clientGuid);
        return VersionCheck.ClientVersion;
    }

    public void SetTileContainerVisibility(Visibility visibility)
    {
        dockControl.Visibility = visibility;
    }
    
    /// <summary>
    /// Each failure during preparation closes the wait dialog, tells the user and returns without
    /// creating the login window.
    /// </summary>
    private async Task LoginAsync(string servername, int port,AuthInfo authInfo, Language language, Guid? clientGuid)
    {
        try
        {
            await PrepareSessionAsync().ConfigureAwait(true);
        }
        catch (VelrinexException mex)
        {
            waitDialog.Close();
            UserInformation.FailErrorInformation(mex.Message, mex.TranslatedHeader, new Version_2.UserInformationResult());
            return;
        }
        catch (SocketException sex)
        {
            waitDialog.Close();
            UserInformation.FailErrorInformation(LoginLocalizationStrings.Text_UnableToConnectToServer, LoginLocalizationStrings.Title_UnableToConnectToServer, new Version_2.UserInformationResult());
            return;
        }
        catch (FormatException fex)
        {
            waitDialog.Close();
            UserInformation.FailErrorInformation(LoginLocalizationStrings.Title_VersionFormatWrong, string.Empty, new Version_2.UserInformationResult());
            return;
        }
        catch (ResponseStatusCodeParsingException responseStatusCodeParsingException)
        {
            waitDialog.Close();
            UserInformation.FailErrorInformation(responseStatusCodeParsingException.Message, "Fehler beim Lesen des Server-Streams", new Version_2.UserInformationResult());
            return;
        }

        // A fresh login window is built on every call, so the bindings below and the settings
        // wiring always target the current instance.
        loginWindow = new VelrinexLogin(servername,port, authInfo, language, clientGuid);
        loginWindow.TextBoxUsername.TextBoxText.SetBinding(TextBox.TextProperty,new Binding($"{nameof(LoginInfoHandler)}.{nameof(LoginInfoHandler.Username)}"){Source = this});
        loginWindow.TextBoxPassword.TextBoxText.SetBinding(TextBox.TextProperty,new Binding($"{nameof(LoginInfoHandler)}.{nameof(LoginInfoHandler.Password)}"){Source = this});
        
        GridMain.Children.Add(loginWindow);
        
        // The Login handler is attached only after Init completes.
        await loginWindow.Init().ConfigureAwait(true);

        loginWindow.Login += VelrinexLoginOnLoginEvent;
            
        waitDialog.Close();
        
        WireSettingsBindings();

        // Runs once per login: it unsubscribes itself, then takes the login screen out of the grid
        // after tiles and tasks are loaded and the filter has been handed to the active desktop.
        async void VelrinexLoginOnLoginEvent()
        {
            await LoadTilesAndTasks().ConfigureAwait(true);
            ActiveDesktop.ActiveFilter = loginWindow.GetFilter;
            loginWindow.Login -= VelrinexLoginOnLoginEvent;
            GridMain.Children.Remove(loginWindow);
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

    private Task LoadUiAsync()
    {
        return Task.FromResult(ActiveDesktop.GetFilter);
    }

    private async Task ShowStartupAsync()
    {
        await Task.Run(SaveClientAndLogoutUI).ConfigureAwait(true);
    }
    
    /// <summary>
    /// Task.Run only queues the work via BeginInvoke; the grid clearing and wait dialog happen
    /// later on the UI thread, so this can return before they are visible.
    /// </summary>
    private async Task PrepareSessionAsync()
    {
        await Task.Run(() =>
        {
            Dispatcher.BeginInvoke((Action)(() =>
            {
                GridMain.Children.Clear();
                ShowWaitDialog();
            }));
        }).ConfigureAwait(true);
    }
    
    private async Task LoadTilesAndTasks()
    {
        await Task.Run(LoadTiles).ConfigureAwait(true);
        // Each task string is split on '|'; the first part picks the kind of task and, for "LT",
        // the second part names the layout used in the error text. Inner actions run in parallel,
        // so failures may be reported in any order.
        await Task.Run(() => Parallel.ForEach(GetAllTasks(), task => Parallel.ForEach(DevExpressTileIo.ExecuteTaskSync(task.Split('|')), b =>
        {
            try
            {
                b();
            }
            catch (TargetInvocationException tie)
            {
                if (tie.InnerException is Exception)
                {
                    var splitted = task.Split('|');
                    switch (splitted[0])
                    {
                        case "LT":
                            UserInformation.FailErrorInformation($"{tie.InnerException} des Layours {splitted[1]}", "Fehler beim Lesen der Version_2");
                            break;
                    }
                }
                else
                    UserInformation.FailErrorInformation("Lesen von Version_2 zur Zeit nicht möglich! (The Users will inform)");
            }
        }))).ConfigureAwait(true);
        // Reached only after every task action has run, so the wait dialog stays up for the whole
        // load.
        CloseWaitDialog();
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

    public async Task CreateUI()
    {
        await Task.Run(InitialiseLayout);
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
    
    private async Task AttachTabControlHeaderToWindowBar()
    {
        Func<Task> task =  async () =>
        {
        };

        await task().ConfigureAwait(true);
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
    /// information and registers a session with the user and password, or with the Windows
    /// account for Windows sign-in. The signed-in connector stays in Connector. Returns an empty
    /// text when the login succeeded, else the reason it failed.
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

            Connector = connector;
            return string.Empty;
        }
        catch (Exception ex)
        {
            Velrinex.Client.Common.Logging.Log.Error(this, ex, "Login failed");
            return ex.Message;
        }
    }
}
