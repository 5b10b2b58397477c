/*
 * Runs a username-and-password login for this control. The callback takes credentials from the
 * text boxes, or from a supplied LoginInfo, and packs them into an AuthInfo. It then passes them
 * to DoLogin, which forwards them to the main window's login and then validates the server. A flag
 * stops a second callback from starting while one is still running.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client;

using Velrinex.Client.Exceptions;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using Velrinex.Client.Version_2.Login;

namespace Velrinex.Client
{
    public partial class VelrinexLogin : UserControl
    {
        #region private Methods

        private async System.Threading.Tasks.Task DoLogin(Velrinex.Client.Version_2.Login.AuthInfo authInfo, string server, int port, Guid? clientGuid)
        {
            Velrinex.Client.Common.Utils.Types.Language language = this.mainWindow.GetSelectedLanguage();

            // Only username/password logins are saved as the last login; other auth modes skip
            // saving.
            if (authInfo.AuthMode == AuthMode.UserNameAndPassword)
                SaveLastLogin(server, port.ToString(), language.LanguageCode, authInfo.UserName);

            // The returned error message is stored, but server validation below still runs whether
            // or not it is set.
            this.errorMessage = await this.mainWindow.DoLogin(server, port, language, authInfo, clientGuid);

            try
            {
                await this.mainWindow.ValidateServer(false);

                if (this.SelectedClient != null)
                {
                    // The login record is updated and reset only when its company client differs
                    // from the selected client's name.
                    if (this.SelectedLogin.CompanyClient != this.SelectedClient.Name)
                    {
                        this.SelectedLogin.CompanyClient = this.SelectedClient.Name;
                        this.SelectedLogin.Reset();
                    }
                }
            }
            catch (ClientNotSetException error)
            {
                // A missing client shows its message and then opens client settings instead of
                // failing the login.
                this.TextBlockError.Text = error.Message;
                await this.mainWindow.ChangeClientSettings();
            }
        }

        #endregion
        #region Call backs

        private async System.Threading.Tasks.Task doLogin(object sender, Velrinex.Client.Common.Login.LoginInfo li)
        {
            // A call that arrives while a login is awaiting returns at once without doing
            // anything.
            if (!isServerChanging)
            {
                isServerChanging = true;
                try
                {
                    // login with data from TextBox
                    string username = this.TextBoxUsername.Text.Trim();
                    System.Security.SecureString password = this.TextBoxPassword.SecurePassword;

                    // A selected saved login's server address takes priority over the combo box
                    // text.
                    string server = this.selectedLoginInfo?.ServerAddress ?? this.mainWindow.ComboBoxServer.Text;

                    // Non-numeric port text throws here, and the finally block still clears the
                    // flag.
                    var port = Convert.ToInt32(this.mainWindow.TextBoxPort.Text);

                    // A supplied LoginInfo replaces all four values from the text boxes.
                    if (li != null)     // fill in from login automatism
                    {
                        server = li.ServerAddress;
                        port = li.Port;
                        username = li.Username;
                        password = li.Password;
                    }

                    Velrinex.Client.Version_2.Login.AuthInfo authInfo = new Velrinex.Client.Version_2.Login.AuthInfo();

                    authInfo.AuthMode = AuthMode.UserNameAndPassword;
                    authInfo.UserName = username;
                    authInfo.Password = password;

                    await this.DoLogin(authInfo, server, port, null);
                }
                finally
                {
                    // Clearing the flag in finally lets later logins run even after an exception.
                    isServerChanging = false;
                }
            }
        }

        #endregion

    }
}
