/*
 * Handles the user steps after login for the main window, each using the shared serverInterface.
 * Two helpers wrap it in a new ServerDataFetcher, and one then builds the ribbon document group
 * from the fetched own user. PromptForUsername resolves the username from a cached
 * activeClientInfo field. ChangePasswordWithUsername swaps the login control for an
 * expired-password control.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Windows.Controls.Version_2.UserAccount;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Client.Common.Localization;
using DevExpress.Xpf.Bars;
using Velrinex.Types;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : System.Windows.Window, Windows.Controls.Desktop.IMainWindowV2
    {
        private async Task GetActiveUserAndAssignCalllistAsync()
        {
            var serverDataFetcher = new ServerDataFetcher(serverInterface);
            // The awaited result is discarded; this only waits for GetOwnUser to finish.
            await serverDataFetcher.GetOwnUser();
        }

        public async Task<string> PromptForUsername(bool force)
        {
            try
            {
                // These guards return an empty string instead of throwing, so callers must read
                // empty as no username available.
                if (serverInterface.Connection == null)
                {
                    return string.Empty;
                }

                if (serverInterface.IsLoggingOff)
                {
                    return string.Empty;
                }

                if (!serverInterface.IsLoggedIn)
                {
                    return string.Empty;
                }

                // activeClientInfo is cached: it is refetched only when empty or when force is
                // true, so force=false reuses the earlier result.
                if (activeClientInfo == null || force)
                {
                    activeClientInfo = await serverInterface.GetActiveClientAsync(true);
                }

                if (activeClientInfo == null)
                {
                    throw new Client.Exceptions.ClientNotSetException("33fab20511a55a4939588f517a46652a".TranslateStringEDT());
                }

                return activeClientInfo.Username;
            }
            catch (Client.Exceptions.ClientNotSetException)
            {
                // Rethrown unchanged so this case skips the message box and reaches the caller.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is shown to the user and swallowed, falling through to return
                // an empty string.
                this.ParentShowMessageBox("4f3b2c49961ab614e8bade6601ec0fa0".TranslateStringEDT(), e, "ee11382d630e46268282db8ab3efb5e3".TranslateStringEDT());
            }

            return string.Empty;
        }

        private async Task GetActiveUserAssignFetchBuildView()
        {
            var serverDataFetcher = new ServerDataFetcher(serverInterface);
            await serverDataFetcher.GetOwnUserAndDesktop();
            // Must follow the awaited fetch, since it reads serverInterface.UserGroup.OwnUser.
            BuildAndRegisterRibbonCentricDocumentGroup(serverInterface.UserGroup.OwnUser);
        }

        public async Task ChangePasswordWithUsername(string userName)
        {
            // The login control is removed first so the password control does not stack on it in
            // GridMain.
            GridMain.Children.Remove(loginWindow);
            ExpiredPasswordChangeControl usercontrol = new(BackToLoginScreen, ChangeExpiredPasswordAsync);
            GridMain.Children.Add(usercontrol);
            await usercontrol.InitializeAsync(serverInterface, userName);
        }
    }
}
