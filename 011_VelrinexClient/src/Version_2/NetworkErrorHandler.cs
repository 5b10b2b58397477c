using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Database;

namespace Velrinex.Client.Version_2
{
    public class NetworkErrorHandler
    {
        private MainWindowV2 mainWindow;

        /// <summary>
        /// Every manager callback is wired before WaitForSemaphore is set, so the manager never runs
        /// its recovery while a handler is still unassigned.
        /// </summary>
        public NetworkErrorHandler(MainWindowV2 mainWindow, NetworkErrorManager manager)
        {
            this.mainWindow = mainWindow;

            manager.NetworkNotAvailableErrorHandler =
                new NetworkErrorManager.SocketErrorDelegate(ShowDialogNetworkNotAvailable);
            manager.NetworkConnectionCorruptedErrorHandler =
                new NetworkErrorManager.SocketErrorDelegate(ShowDialogConnectionCorrupted);
            manager.ReconnectHandler = new NetworkErrorManager.ReconnectDelegate(Reconnect);
            manager.IgnoreErrorsHandler = new NetworkErrorManager.IgnoreErrorsDelegate(IgnoreNetworkErrors);
            manager.LogoutHandler = new NetworkErrorManager.LogoutDelegate(Logout);
            manager.WaitForSemaphore = true;
        }

        private MainWindowV2 MainWindow
        {
            get => mainWindow;
            set => mainWindow = value;
        }

        public NetworkErrorManager.ClientResponse ShowDialogNetworkNotAvailable(Exception socketException)
        {
            var result = VelrinexMessageBox.Show(LocalizationHelper.GetString("ErrorOccured"), DialogButtons.OkCancel,
                null, MessageBoxImage.Error, LocalizationHelper.GetString("Retry"),
                LocalizationHelper.GetString("Cancel"), null, null, socketException.Message, true);
            // Only the Retry button (OK) asks the manager to recover; closing the dialog any other
            // way cancels, which the manager takes as a logout.
            if (result == MessageBoxResult.OK)
                return NetworkErrorManager.ClientResponse.Recover;
            return NetworkErrorManager.ClientResponse.Logout;
        }

        public NetworkErrorManager.ClientResponse ShowDialogConnectionCorrupted(Exception socketException)
        {
            VelrinexMessageBox.Show(LocalizationHelper.GetString("ErrorOccured"), DialogButtons.Ok,
                null, MessageBoxImage.Error, LocalizationHelper.GetString("Cancel"),
                null, null, null, socketException.Message, true);
            // A corrupted connection is never retried: the user can only acknowledge it, and
            // the manager is always told to log out.
            return NetworkErrorManager.ClientResponse.Logout;
        }

        public async Task<bool> Reconnect()
        {
            LoadingControl.WaitingDialog waitDialog = null;
            bool result = false;
            try
            {
                UIThread.Invoke(() =>
                {
                    waitDialog = new LoadingControl.WaitingDialog();
                    waitDialog.Show();
                }, false);
                // The session is registered again with the connector's login data while the waiting
                // dialog is visible; any failure here is reported to the user and turns into a
                // false result instead of propagating.
                var loginData = MainWindow.Connector.LoginData;
                await MainWindow.Connector.RegisterSession(loginData.Database, loginData.AutomaticLogoffAfter, loginData.Username,
                    loginData.Password, loginData.Language, "Desktop", null);
                result = true;
            }
            catch (Exception e)
            {
                VelrinexMessageBox.Show(null, "ConnectionError", e, "ConnectionErrorS");
                result = false;
            }
            finally
            {
                // waitDialog stays null if the UI-thread creation has not run or threw, so Close
                // is attempted only for a dialog that was actually assigned.
                if (waitDialog != null)
                    UIThread.Invoke(() => waitDialog.Close(), false);
            }

            return result;
        }

        public void Logout()
        {
            // LogoutAsync is started through the UI thread because the logout view is shown from
            // the window.
            UIThread.Invoke(new Func<Task>(ShowLogoutWindow), false);
        }

        public bool IgnoreNetworkErrors()
        {
            // Network errors are ignored while no session is signed in: there is nothing to
            // reconnect, and the login reports its own connection errors.
            return MainWindow.Connector == null || !MainWindow.Connector.IsLoggedIn;
        }

        private async Task ShowLogoutWindow()
        {
            await MainWindow.Logoff(true);
        }
    }
}
