/*
 * Runs the login phase of the main window. Init checks the auth info, stores the language and
 * awaits LoginAsync. LoginAsync clears the grid and shows a wait dialog, and turns known startup
 * exceptions into error messages. Otherwise it builds and initialises a login control bound to
 * LoginInfoHandler, then links the settings fields to it. The login control's Login event loads
 * tiles, runs their tasks in parallel and removes the control. The two password boxes copy into
 * each other, and the isAuthenticated flag stops the copies from echoing back and forth.
 */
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
    private void WireSettingsBindings()
    {
        // Clearing first means repeated calls leave one TwoWay binding to
        // LoginInfoHandler.Username, and it updates on every keystroke.
        BindingOperations.ClearBinding(TextBoxUsernameSettings, TextBox.TextProperty);
        TextBoxUsernameSettings.SetBinding(TextBox.TextProperty,new Binding($"{nameof(LoginInfoHandler)}.{nameof(LoginInfoHandler.Username)}")
        {
            Source = this,
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        });
        // Removing each handler before adding it stops a repeated call from attaching it twice and
        // copying the password twice.
        TextBoxPasswordSettings.PasswordChanged -= OnSettingsPasswordChanged;
        TextBoxPasswordSettings.PasswordChanged += OnSettingsPasswordChanged;
        loginWindow.TextBoxPassword.TextBoxText.PasswordChanged -= OnLoginPasswordChanged;
        loginWindow.TextBoxPassword.TextBoxText.PasswordChanged += OnLoginPasswordChanged;
    }

    private void OnLoginPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (isAuthenticated)
        {
            return;
        }

        // Setting the other box raises its PasswordChanged, and the flag makes that handler return
        // at once. Typing "a" here copies "a" to the settings box, OnSettingsPasswordChanged
        // returns, and the flag is reset.
        isAuthenticated = true;
        TextBoxPasswordSettings.Password = ((PasswordBox)sender).Password;
        isAuthenticated = false;
    }
    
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

    public async Task<string> Init(string servername,int port, Language language,AuthInfo authInfo, Guid? clientGuid)
    {
        if (authInfo == null)
            throw new ArgumentNullException(nameof(authInfo));
        m_language = language;
        await LoginAsync(servername,port,authInfo,language,clientGuid);
        // This is returned once the login control is initialised, not after the user logs in. It
        // is also returned when LoginAsync returned early on an error.
        return VersionCheck.ClientVersion;
    }

    private async Task LoginAsync(string servername, int port,AuthInfo authInfo, Language language, Guid? clientGuid)
    {
        try
        {
            await PrepareSessionAsync().ConfigureAwait(true);
        }
        catch (VelrinexException mex)
        {
            // Each catch closes the wait dialog before showing its message and returns, so no
            // login control is created.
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

        // A new control replaces the field on each call, and WireSettingsBindings later reads it.
        loginWindow = new VelrinexLogin(servername,port, authInfo, language, clientGuid);
        loginWindow.TextBoxUsername.TextBoxText.SetBinding(TextBox.TextProperty,new Binding($"{nameof(LoginInfoHandler)}.{nameof(LoginInfoHandler.Username)}"){Source = this});
        loginWindow.TextBoxPassword.TextBoxText.SetBinding(TextBox.TextProperty,new Binding($"{nameof(LoginInfoHandler)}.{nameof(LoginInfoHandler.Password)}"){Source = this});
        
        GridMain.Children.Add(loginWindow);
        
        await loginWindow.Init().ConfigureAwait(true);

        // The handler is attached only after Init has completed.
        loginWindow.Login += VelrinexLoginOnLoginEvent;
            
        waitDialog.Close();
        
        // This must follow the assignment at 110 because it subscribes to the new control's
        // password box.
        WireSettingsBindings();

        // The handler unsubscribes after loading, so a later Login event does not reload tiles. It
        // also takes the active filter from the login control.
        async void VelrinexLoginOnLoginEvent()
        {
            await LoadTilesAndTasks().ConfigureAwait(true);
            ActiveDesktop.ActiveFilter = loginWindow.GetFilter;
            loginWindow.Login -= VelrinexLoginOnLoginEvent;
            GridMain.Children.Remove(loginWindow);
        }
    }

    private Task LoadUiAsync()
    {
        // This wraps the current filter in an already completed task.
        return Task.FromResult(ActiveDesktop.GetFilter);
    }

    private async Task ShowStartupAsync()
    {
        // The work runs on the thread pool, and ConfigureAwait(true) resumes on the captured UI
        // context.
        await Task.Run(SaveClientAndLogoutUI).ConfigureAwait(true);
    }
    
    private async Task PrepareSessionAsync()
    {
        await Task.Run(() =>
        {
            // Task.Run only queues the clear-and-show work with BeginInvoke and completes without
            // waiting for the dispatcher to run it.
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
        // Each task string is split on '|' for ExecuteTaskSync, and the actions it yields run in
        // parallel, nested inside the parallel loop over tasks. For "LT|Main", splitted[0] is "LT"
        // and the message names "Main".
        await Task.Run(() => Parallel.ForEach(GetAllTasks(), task => Parallel.ForEach(DevExpressTileIo.ExecuteTaskSync(task.Split('|')), b =>
        {
            try
            {
                b();
            }
            catch (TargetInvocationException tie)
            {
                // This check holds whenever an inner exception exists, so the else branch covers
                // only a null inner exception.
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
        // This runs only after every task's actions have finished.
        CloseWaitDialog();
    }


    public async Task CreateUI()
    {
        // InitialiseLayout runs on the thread pool, and the returned task completes when it does.
        await Task.Run(InitialiseLayout);
    }
    
    
    private async Task AttachTabControlHeaderToWindowBar()
    {
        // The lambda's body is empty, so awaiting it finishes immediately.
        Func<Task> task =  async () =>
        {
        };

        await task().ConfigureAwait(true);
    }
}
