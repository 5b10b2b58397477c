/*
 * Stores, overwrites and opts out of saved logins for the main window, and also handles language
 * selection, window visibility and property-change notification. ManageUserCredentials is the
 * entry point. It looks up a stored login by connection name, port and username. If none exists it
 * falls into SaveEnteredLogin; otherwise it offers to overwrite a changed password. On every path,
 * a declined dialog goes through ApplyDontSaveMode, which records the opt-out with
 * LoginInfoHandler. Each change to stored logins is followed by LoginInfoHandler.PersistData.
 */
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Version_2.Login;
using Velrinex.Client.Version_2.Login.CredentialManager;
using Velrinex.Client.Windows.Controls.Desktop;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        public void ManageUserCredentials()
        {
            // Cleared before any early return, so the flag ends up false on every path through
            // this method.
            loginWindow.CheckForCredentials = false;
            if (LoginInfoHandler.IsPasswordManagerTurnedOff())
            {
                return;
            }
            var loginInfo = LoginInfoHandler.GetLoginInfoWithParams((loginWindow.SelectedLogin == null) ? ComboBoxServer.Text : loginWindow.SelectedLogin.LoginInfoDisplayedName, TextBoxPort.Text, loginWindow.TextBoxUsername.Text);
            var connectionName = (loginWindow.SelectedLogin != null) ? loginWindow.SelectedLogin.LoginInfoDisplayedName : ComboBoxServer.Text;
            var username = TextBoxUsernameSettings.Text;
            // A second check covers an opt-out recorded for this username and connection rather
            // than the global switch.
            if (LoginInfoHandler.IsPasswordManagerTurnedOff(username, connectionName))
            {
                return;
            }
            if (loginInfo == null)
            {
                SaveEnteredLogin();
                return;
            }
            // A stored null password compares as null, so it always differs from the typed
            // password and triggers the overwrite prompt.
            if ((loginInfo.Password == null ? null : Velrinex.Client.Common.Utility.SecurityExtensions.SecureStringToString(loginInfo.Password)) != loginWindow.TextBoxPassword.Password)
            {
                var saveLogin = CreateOverwriteDialog();
                if (saveLogin.ShowDialog() == true)
                {
                    loginInfo.Password = loginWindow.TextBoxPassword.SecurePassword;
                    LoginInfoHandler.PersistData();
                }
                else
                {
                    // Declining leaves the stored password unchanged and only applies the chosen
                    // opt-out.
                    ApplyDontSaveMode(saveLogin, loginInfo);
                }
            }
            var language = GetSelectedLanguage().LanguageCode;
            if (language != loginInfo.LanguageCode)
            {
                loginInfo.LanguageCode = language;
                LoginInfoHandler.PersistData();
            }
            // This is a reference comparison, so selection is replaced only when it isn't already
            // this same LoginInfo object.
            if (loginWindow.SelectedLogin != loginInfo)
            {
                loginWindow.SelectedLogin = loginInfo;
            }
        }

        private SaveLoginDialog CreateOverwriteDialog()
        {
            return new SaveLoginDialog(SaveLoginDialogMode.Overwrite, null);
        }

        private void SaveEnteredLogin()
        {
            // int.Parse throws on a non-numeric port, before any dialog is shown.
            var credentialInfo = new LoginInfo
            {
                LoginInfoDisplayedName = (loginWindow.SelectedLogin == null) ? ComboBoxServer.Text : loginWindow.SelectedLogin.LoginInfoDisplayedName,
                Username = TextBoxUsernameSettings.Text,
                Port = int.Parse(TextBoxPort.Text),
                LanguageCode = GetSelectedLanguage().LanguageCode,
                ServerAddress = SelectedServer,
                AuthenticationType = (ComboBoxAuthentication.SelectedItem as AuthModeWrapper)!.Key,
            };
            var savePassword = false;
            var name = credentialInfo.LoginInfoDisplayedName;
            // The loop repeats until the name is unused or an overwrite is confirmed; declining
            // the overwrite applies the opt-out to the existing login and reopens the save dialog
            // with the name just entered.
            while (true)
            {
                var saveLogin = new SaveLoginDialog(SaveLoginDialogMode.Save, name);
                saveLogin.Width = 700;
                saveLogin.InputText = name;
                if (saveLogin.ShowDialog() != true)
                {
                    // Cancelling the save dialog adds nothing and skips persistence of the new
                    // login.
                    ApplyDontSaveMode(saveLogin, credentialInfo);
                    return;
                }
                name = saveLogin.InputText;
                savePassword = saveLogin.IsChecked;
                var existingLogin = LoginInfoHandler.GetByDisplayedName(name);
                if (existingLogin == null)
                {
                    break;
                }
                var overwriteLogin = CreateOverwriteDialog();
                if (overwriteLogin.ShowDialog() == true)
                {
                    // The old entry is removed first so the Add below leaves one login under this
                    // name.
                    LoginInfoHandler.Remove(name);
                    break;
                }
                ApplyDontSaveMode(overwriteLogin, existingLogin);
            }
            credentialInfo.LoginInfoDisplayedName = name;
            LoginInfoHandler.Add(credentialInfo, TextBoxPasswordSettings.SecurePassword, savePassword);
            LoginInfoHandler.PersistData();
            loginWindow?.PopulateComboBoxServer();
            // If no item's text matches, the fallback is a boxed 0; unless the combo holds that
            // value, IndexOf returns -1 and the selection is cleared.
            var serverItem = ComboBoxServer.Items.Cast<object>().Where(item => item?.ToString() == name).FirstOrDefault() ?? 0;
            ComboBoxServer.SelectedIndex = ComboBoxServer.Items.IndexOf(serverItem);
        }

        private void ApplyDontSaveMode(SaveLoginDialog saveLogin, LoginInfo credentialInfo)
        {
            // Each opt-out mode records its own setting. Save returns without persisting, and any
            // other value reaches PersistData.
            if (saveLogin.DontSaveCredentials == DontSaveCredentials.TurnOffPasswordManager)
            {
                LoginInfoHandler.SetUsePasswordManager(false);
            }

            if (saveLogin.DontSaveCredentials == DontSaveCredentials.DontSave)
            {
                LoginInfoHandler.TurnOffPasswordManagerFor(credentialInfo.Username!, credentialInfo.LoginInfoDisplayedName!);
            }

            if (saveLogin.DontSaveCredentials == DontSaveCredentials.DontSaveForUser)
            {
                LoginInfoHandler.TurnOffPasswordManagerFor(credentialInfo.Username!, string.Empty);
            }

            if (saveLogin.DontSaveCredentials == DontSaveCredentials.Save)
            {
                return;
            }

            LoginInfoHandler.PersistData();
        }

        /// <summary>
        /// Returns whatever TryLoadLoginSettings reports.
        /// </summary>
        public bool PromptDeleteLoginsDialog()
        {
            return TryLoadLoginSettings();
        }

        public void SetSelectedLanguage(string langCode)
        {
            // Resetting first means an unmatched code leaves nothing selected rather than the
            // previous language.
            ComboBoxLanguage.SelectedIndex = -1;
            // Items are matched by native name, e.g. "de-DE" becomes "Deutsch (Deutschland)";
            // GetCultureInfo throws for an unknown code.
            var savedLangCode = CultureInfo.GetCultureInfo(langCode).NativeName;
            // Languages are loaded lazily on first use.
            if (ComboBoxLanguage.Items.Count == 0)
            {
                LoadLanguages();
            }
            int r = 0;
            while (r < ComboBoxLanguage.Items.Count)
            {
                if (ComboBoxLanguage.Items[r].ToString() == savedLangCode)
                {
                    ComboBoxLanguage.SelectedIndex = r;
                    return;
                }
                r++;
            }
        }

        public void RaisePropertyChanged(string propName)
        {
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// While loading, the main window is hidden; HideLoadingWindow shows it again.
        /// </summary>
        void IMainWindowV2.ShowLoadingWindow()
        {
            this.Hide();
        }

        public void HideLoadingWindow()
        {
            this.Show();
        }

        private void OnDeleteLoginsClicked(object sender, RoutedEventArgs e)
        {
            // The server list is refreshed only when TryLoadLoginSettings reports success.
            if (TryLoadLoginSettings())
            {
                loginWindow.ComboBoxServer_HandleDeletedItems();
            }
        }
    }
}
