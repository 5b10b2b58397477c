using Common.Logging;
using Velrinex.Client.Common.Login;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client
{
    public partial class VelrinexLogin : UserControl
    {
        private async void ComboBoxServer_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With auto-login off, or with the last list entry selected, a real selection only
            // opens the login panel; auto-login applies to the other entries or when nothing is
            // selected.
            if (!this.mainWindow.LoginInfoHandler.ClientSettingsXml.AutoLogin || this.mainWindow.ComboBoxServer.SelectedIndex == this.mainWindow.ComboBoxServer.Items.Count - 1)
            {
                if (this.mainWindow.ComboBoxServer.SelectedIndex != -1)
                {
                    if (this.mainWindow.IsVisible)
                        this.ShowLoginPanel();
                    return;
                }
            }

            if (this.mainWindow.ComboBoxServer.SelectedItem != null)
            {
                if (this.mainWindow.ComboBoxServer.SelectedItem is LoginInfo loginInfo)
                {
                    this.SelectedLogin = loginInfo;
                }

                // Auto-login is attempted only when the applied credentials leave a non-blank
                // password.
                if (this.GetPassword().Trim().Length != 0)
                {
                    await this.ConnectLogin(this.GetPassword());
                }
            }
        }

        /// <summary>
        /// The password typed in the login form.
        /// </summary>
        private string GetPassword()
        {
            return this.TextBoxPassword.Password;
        }

        /// <summary>
        /// Shows the login form and puts the focus where the user goes on typing.
        /// </summary>
        private void ShowLoginPanel()
        {
            this.BorderLogin.Visibility = Visibility.Visible;
            this.ApplyPlaceholders();
        }

        /// <summary>
        /// Signs in to the selected server as the user in the form, with the given password or,
        /// when none is given, the one in the password box, and then shows the result as the login
        /// button does.
        /// </summary>
        private async Task ConnectLogin(string password)
        {
            this.errorMessage = "";
            try
            {
                await this.LoginWithNewPassword(password ?? this.TextBoxPassword.Password);
            }
            catch (Exception ex)
            {
                this.errorMessage = ex.Message;
            }

            this.AfterLogin();
        }

        internal async Task LoginWithPassword(string password)
        {
            // ConnectLogin gets null, so the password is read back from the box set on this line.
            this.TextBoxPassword.Password = password;
            await this.ConnectLogin(null);
        }
    }
}
