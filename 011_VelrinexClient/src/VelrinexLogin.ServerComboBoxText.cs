/*
 * Keeps the login form's data context in step with free text typed into the editable server combo
 * box. Text equal to a saved login's displayed name makes that login the data context; any other
 * text clears the context and the selection but keeps the text and the caret. isAuthModeChanging
 * guards against re-entry: it is false while the handler rewrites the combo box itself, so the
 * TextChanged events those writes raise return at once. ComboBoxServer_HandleDeletedItems binds
 * the list again after deletions and blanks every credential field when no saved login is left.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.Grid;

namespace Velrinex.Client
{
    /// <summary>
    /// Login
    /// </summary>
    public partial class VelrinexLogin : UserControl
    {
        public void ComboBoxServer_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (isAuthModeChanging is false)
            {
                return;
            }

            if (mainWindow.LoginInfoHandler.LoginInfoDisplayedNames.Contains(mainWindow.ComboBoxServer.Text))
            {
                // First throws if ReadData holds no entry with this exact displayed name, so
                // ReadData and LoginInfoDisplayedNames must list the same names.
                this.DataContext = ((mainWindow.LoginInfoHandler.ReadData())
                    .Where(MatchesSelectedServer)
                    .First());

                return;
            }

            this.DataContext = null;

            isAuthModeChanging = false;

            var _text = mainWindow.ComboBoxServer.Text;

            var textBox = FindComboBoxTextBox(mainWindow.ComboBoxServer);

            // The caret is saved before the selection is cleared, because that step can replace
            // the text and move the caret. Example: typed "srv" with the caret at 3 comes back as
            // "srv" with the caret at 3.
            int? curPos = textBox?.SelectionStart;

            mainWindow.ComboBoxServer.SelectedIndex = -1;

            mainWindow.ComboBoxServer.Text = _text;

            if (textBox != null)
            {
                // textBox is not null here, so curPos has a value.
                textBox.SelectionStart = (int)curPos;
            }

            isAuthModeChanging = true;
        }

        /// <summary>
        /// reload the server list and clear the fields if no stored login is left
        /// </summary>
        public void ComboBoxServer_HandleDeletedItems()
        {
            this.UpdateLayout();

            isServerListReady = false;

            this.DataContext = mainWindow.LoginInfoHandler.Selected;

            mainWindow.ComboBoxServer.ItemsSource = mainWindow.LoginInfoHandler.LoginInfoList;

            isServerListReady = true;

            if (mainWindow.LoginInfoHandler.ReadData().Count == 0)
            {
                // A chained assignment is evaluated from right to left, so every field ends up as
                // the empty string.
                mainWindow.TextBoxUsernameSettings.Text
                        = TextBoxUsername.Text
                        = mainWindow.TextBoxPasswordSettings.Password
                        = TextBoxPassword.Password
                        = mainWindow.TextBoxPort.Text
                        = mainWindow.ComboBoxServer.Text
                        = "";

                return;
            }
        }

        private TextBox? FindComboBoxTextBox (System.Windows.Controls.ComboBox e)
        {
            // Only an editable combo box has a text box part, so a non-editable one throws. A
            // missing part, or one that is not a TextBox, gives null, which the caller handles
            // with ?.
            if (!e.IsEditable)
            {
                throw new Exception("ERROR_MESSAGE_PLACEHOLDER");
            }

            return
                e.Template.FindName("TEXTBOX_PART_NAME_PLACEHOLDER", e) as TextBox;
        }

        private bool MatchesSelectedServer (LoginInfo loginInfo)
        {
            // An ordinal, case-sensitive comparison against the current combo box text.
            return string.Equals(loginInfo.LoginInfoDisplayedName, mainWindow.ComboBoxServer.Text);
        }
    }
}
