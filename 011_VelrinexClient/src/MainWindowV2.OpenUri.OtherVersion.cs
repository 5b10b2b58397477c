/*
 * Takes a link string, parses it and acts on it only if it points at the server and database this
 * window is connected to. It then opens a desktop, or, for a path, may switch the client after the
 * user agrees, shows the dashboard, and either loads a single item or navigates the whole path.
 * When the server text differs, a host comparison decides.
 */
using System;
using System.Buffers;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Logging;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Types;

namespace Velrinex.Client;

public partial class MainWindowV2 : Window, IMainWindowV2
{
    private async Task OpenUri(string uri)
    {
        // A link that cannot be parsed yields null and is ignored without any message.
        var velrinexObj = uri.AsVelrinexObject();
        if (velrinexObj == null)
        {
            return;
        }

        var mainWindow = this;
        // The link's server text must equal the connection address with two fixed substrings
        // removed, plus a fixed separator and the database name; an exact match skips the host
        // checks below.
        if (velrinexObj.Server != mainWindow.VelrinexDesktop().ServerCommunicator.ServerAddress
                .Replace("<unreadable 1>", string.Empty)
                .Replace("<unreadable 2>", string.Empty)
            + "<unreadable 3>" + mainWindow.VelrinexDesktop().ServerCommunicator.DatabaseName)
        {
            // Text before the first colon is taken as the host; the text after it must match the
            // database name further down.
            var uriServer = velrinexObj.Server.Split(':')[0];
            var ownServer = mainWindow.VelrinexDesktop().ServerCommunicator.ServerAddress;
            var sameServer = false;
            // Hosts are compared only when one side is an IP address; if neither is, sameServer
            // stays false and the link is dropped.
            if (IsIpAddress(uriServer))
            {
                sameServer = IsSameHost(uriServer, ownServer);
            }
            else if (IsIpAddress(ownServer))
            {
                sameServer = IsSameHost(ownServer, uriServer);
            }

            if (!sameServer)
            {
                return;
            }

            if (mainWindow.VelrinexDesktop().ServerCommunicator.DatabaseName != velrinexObj.Server.Split(':')[1])
            {
                return;
            }
        }

        // A desktop reference takes priority over any path segments.
        if (!string.IsNullOrEmpty(velrinexObj.Desktop))
        {
            await mainWindow.Dispatcher.Invoke<Task>(() => OpenDesktopAsync(velrinexObj));
            return;
        }

        if (velrinexObj.Split.Length == 0)
        {
            return;
        }

        var activeClient = mainWindow.VelrinexDesktop().LoginInformation.Client;
        // An empty client keeps the current one; a different client needs the user's Yes,
        // otherwise the link is abandoned.
        if (!string.IsNullOrEmpty(velrinexObj.Client) && velrinexObj.Client != activeClient)
        {
            if (MessageBox.Show(Properties.Resources.ChangeClientQuestion, MessageBoxButton.YesNo, MessageBoxImage.None, null, true) != MessageBoxResult.Yes)
            {
                return;
            }

            await mainWindow.ChangeClientAsync(navigator, velrinexObj.Client);
        }

        mainWindow.ShowDashboard();
        Application.Current.Dispatcher.Invoke(() => InitializeTheme());

        // A one-segment path is used as both identifiers and loaded directly; longer paths go to
        // the navigator.
        if (velrinexObj.Split.Length == 1)
        {
            var velrinexObject = new VelrinexObject(
                velrinexObj.Split[0],
                velrinexObj.Split[0],
                mainWindow.VelrinexDesktop().GetDisplayName(velrinexObj.Split[0]),
                false);
            await Application.Current.Dispatcher.Invoke<Task>(() => LoadDesktopAsync(velrinexObject));
            return;
        }

        if (mainWindow.navigator == null)
        {
            return;
        }

        await mainWindow.navigator.NavigateAsync(velrinexObj.Split);
    }
}
