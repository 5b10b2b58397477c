using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings;

namespace Velrinex.Client;

/// <summary>
/// Interaction logic for MainWindowV2.xaml
/// </summary>
public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
{
    private async void MainWindowV2_Closing(object sender, CancelEventArgs e)
    {
        // The window reads e.Cancel when the handler returns, before the check below has its
        // answer, so closing is cancelled here; a confirmed close ends the program in
        // DisconnectServer.
        e.Cancel = true;
        if (await ConfirmCloseAsync())
        {
            // Ends the server session (DeregisterSession) with the window's own closing work; log
            // off closes the window too.
            DisconnectServer();
        }
    }

    /// <summary>
    /// Without a saved layout the page is not opened now; the uri is kept in currentUri and the
    /// window is marked as logged in.
    /// </summary>
    private async void NavigateToUri(string uri)
    {
        if (hasSavedLayout)
        {
            await NavigateToUriAsync(uri);
        }
        else
        {
            isLoggedIn = true;
            currentUri = uri;
        }
    }

    internal async Task ShowServerSettingsAsync()
    {
        GridSettings.Visibility = Visibility.Collapsed;
        IsServerSettingsOpen = true;
        // The control is placed in the presenter only after LoadServerSettings completes, while the
        // grid settings stay hidden.
        var serverSettingsControl = new ServerSettingsControl(Connector, ActiveDesktop);
        await serverSettingsControl.LoadServerSettings();
        DesktopSettingsContentPresenter.Content = serverSettingsControl;
        SetSettingsPanelVisible(true);
    }

    private async void ReloadCurrentDesktop()
    {
        // Without a server connector nothing is reloaded.
        if (Connector == null)
        {
            return;
        }

        // With no current desktop the null-conditional yields a null task, so it is checked before
        // awaiting.
        Task reloadTask = ActiveDesktop?.ReloadAsync();
        if (reloadTask != null)
        {
            await reloadTask;
        }
    }

    /// <summary>
    /// Whether the server settings are shown in the settings presenter (set when they are opened).
    /// </summary>
    internal bool IsServerSettingsOpen { get; set; }
}
