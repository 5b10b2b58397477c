/*
 * Handles the main window's doctor login, the second login after an expired password is changed,
 * and the update check that follows login. GotoLoginDoctorV2 writes OS version and platform id
 * into the communicator's shared LoginData. It then authenticates by certificate or by user name
 * and password, and records server and port afterwards. LoggedIn removes the password-change
 * control, invalidates LoginInfoHandler's current copy and logs in again through the login window.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.Controls.Version_2;
using Velrinex.Client.Windows.Controls.Version_2.UserAccount;
using Velrinex.Client.Windows.ServerCommunicator;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static Velrinex.Client.ControlsV2.Controls.VelrinexControls.VelrinexCaptionNotificationAlert;
using static Velrinex.Client.Windows.Controls.Version_2.Helper.ServerMaintenanceDialog;
using static Velrinex.Client.Windows.Version_2._Controls.UserProfile;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaktionslogik für MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : Window
    {


        private async Task GotoLoginDoctorV2(Common.Utils.Types.Language language, AuthInfo authInfo, Guid? clientGuid, string servername, int port)
        {

            Common.Login.LoginInfo loginInfo = null;

            var lg = this.GetCommunicator().LoginData;
            lg.OsVersion = Environment.OSVersion.Version.ToString();
            // The platform id depends on a server feature. When MultiPlatformLogin is supported it
            // uses ToPlatformId, otherwise the legacy mapping.
            lg.PlattformId = this.GetCommunicator().HasFeature(Velrinex.Types.Features.MultiPlatformLogin) ? language.ToPlatformId() : language.ToLegacyPlatformId();

            // An auth mode other than these two skips authentication entirely, yet port and server
            // are still written below.
            switch (authInfo.AuthMode)
            {
                case AuthMode.Certificate:
                    this.ShowMessage("<certificate login message>", null, "<login caption>");
                    await this.GetCommunicator().AuthenticateDoctorOS(lg.PlattformId, "<login parameter 1>", lg.OsVersion, "<login parameter 2>", clientGuid);
                    break;
                case AuthMode.UserNameAndPassword:
                    this.ShowMessage("<password login message>", null, "<login caption>");
                    await this.GetCommunicator().AuthenticateDoctorWithPassword(lg.PlattformId, "<login parameter 1>", authInfo.UserName, authInfo.Password.ToUnsecureString(), lg.OsVersion, "<login parameter 2>", clientGuid);

                    // This blocks until login info for this server, port and user is issued. A
                    // null result leaves the user name unset.
                    loginInfo = this.LoginInfoHandler.IssueLoginAndWait(servername, port, authInfo.UserName);
                    if (loginInfo != null)
                    {
                        loginInfo.Username = authInfo.UserName;
                    }
                    break;
            }

            // These run only after the awaited authentication returns, whichever mode was taken.
            lg.Port = port.ToString();
            lg.Server = servername;

        }

        private async Task LoggedIn(Windows.Controls.Version_2.UserAccount.ExpiredPasswordChangeControl expiredPwControl, string password)
        {
            this.GridMain.Children.Remove(expiredPwControl);
            // The current copy is invalidated before logging in again with the new password.
            this.LoginInfoHandler.InvalidateActualCopy();
            await this.loginWindow.LoginWithPassword(password);
        }

        private async Task LoggedDownloadAndUpdate()
        {
            // This overload calls the other one with force set to false.
            await this.LoggedDownloadAndUpdate(false);
        }

        private async Task LoggedDownloadAndUpdate(bool force)
        {
            try
            {
                // An exception from the update check is caught here, so awaiting callers complete
                // normally.
                await CheckForAppUpdate();

            }
            catch (Exception ex) { }
        }












    }
}
