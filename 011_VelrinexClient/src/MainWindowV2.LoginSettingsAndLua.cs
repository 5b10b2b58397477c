/*
 * Runs the password-manager settings dialog and wires up Lua scripting and key handling for the
 * main window. TryLoadLoginSettings seeds the dialog from LoginInfoHandler, then writes back the
 * enable flag, removed server exceptions and removed logins before persisting. CreateUserInterface
 * builds the handler that scripts use, sending their print output to OnLuaPrint.
 * RegisterKeyHandlers attaches the preview key handlers.
 */
using System;
using System.Linq;
using System.Timers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Velrinex.Client.Version_2;
using Velrinex.Client.Version_2.Login.CredentialManager;
using System.ComponentModel;
using System.Windows.Controls;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Windows.Lua;
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.Localization;
using System.Windows;

namespace Velrinex.Client {
    public partial class MainWindowV2 : Window, Windows.Controls.Desktop.IMainWindowV2, INotifyPropertyChanged {
        /// <summary>
        /// Returns false if the dialog is cancelled; otherwise true only when at least one stored
        /// login was removed.
        /// </summary>
        private bool TryLoadLoginSettings() {
            PasswordManagerSettingsDialog dialog = new PasswordManagerSettingsDialog(!LoginInfoHandler.IsPasswordManagerTurnedOff());
            List<string> servers = LoginInfoHandler.PasswordManagerExceptions;
            dialog.ExceptionList = new ObservableCollection<string>(servers);
            dialog.LoginInfoList = new ObservableCollection<LoginInfo>(LoginInfoHandler.LoginInfoList);
            bool? result = dialog.ShowDialog();
            if(result != true)
                return false;
            // Only servers the user removed in the dialog are dropped from the stored exceptions.
            List<string> removedServers = LoginInfoHandler.PasswordManagerExceptions.Except(dialog.ExceptionList).ToList();
            LoginInfoHandler.PasswordManagerExceptions.RemoveAll(removedServers.Contains);
            LoginInfoHandler.SetUsePasswordManager(dialog.IsChecked);
            IEnumerable<LoginInfo> removedLogins = LoginInfoHandler.LoginInfoList.Except(dialog.LoginInfoList);
            // Only login removals count. For example, with three stored logins and two left in the
            // dialog, one is removed and the result is true. A toggle or exception change alone
            // gives false.
            bool changed = removedLogins.Count() > 0;
            // Copied into a list first because Remove changes LoginInfoList while the lazy
            // Except query is still reading it.
            foreach(LoginInfo info in new List<LoginInfo>(removedLogins)) {
                // Logins are removed by their displayed name.
                LoginInfoHandler.Remove(info.LoginInfoDisplayedName);
            }
            LoginInfoHandler.PersistData();
            return changed;
        }
        private IUserInterface CreateUserInterface(Velrinex.Client.Windows.Controls.Lua.LuaEngine engine) {
            UserInterfaceHandler uiHandler = new UserInterfaceHandler();
            uiHandler.LuaEngine = engine;
            uiHandler.PrintDelegate = OnLuaPrint;
            uiHandler.ValueFromJson = ClientJsonHandler.ValueFrom;
            return uiHandler;
        }
        private void OnLuaPrint(object data) {
            // A script's print shows like its alerts (UserInterfaceHandler.Alert): a plain message box.
            VelrinexMessageBox.Show(ClientJsonHandler.ValueFrom(data));
        }
        /// <summary>
        /// Preview events tunnel from the window, so these handlers run before child controls
        /// handle the key.
        /// </summary>
        private void RegisterKeyHandlers() {
            this.PreviewKeyDown += HandleShortcutKeyDown;
            this.PreviewKeyUp += HandleTreeKeyDown;
        }
    }
}
