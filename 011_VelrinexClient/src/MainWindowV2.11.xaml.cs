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
using Velrinex.Client.Common.Login;
using Velrinex.Client.Common.Localization;
using System.Windows;

namespace Velrinex.Client {
    public partial class MainWindowV2 : Window, Windows.Controls.Desktop.IMainWindowV2, INotifyPropertyChanged {
        private bool TryLoadLoginSettings() {
            // The dialog takes the inverse flag, whether saving is enabled.
            PasswordManagerSettingsDialog dialog = new PasswordManagerSettingsDialog(!LoginInfoHandler.DisablePasswordSaving);
            List<string> servers = LoginInfoHandler.Servers;
            dialog.Servers = new ObservableCollection<string>(servers);
            dialog.LoginInfos = new ObservableCollection<LoginInfo>(LoginInfoHandler.LoginInfos);
            bool? result = dialog.ShowDialog();
            // Cancel or close (false or null) leaves every stored setting untouched.
            if(result != true)
                return false;
            // Only servers present before and missing after the dialog are removed; servers added
            // in the dialog are not applied here.
            List<string> removedServers = LoginInfoHandler.Servers.Except(dialog.Servers).ToList();
            LoginInfoHandler.RemoveServers(removedServers);
            LoginInfoHandler.DisablePasswordSaving = dialog.DisablePasswordSaving;
            // Logins the user deleted in the dialog. Except compares with LoginInfo's own equality
            // and is lazy, so it is evaluated again on each use below.
            IEnumerable<LoginInfo> removedLogins = LoginInfoHandler.LoginInfos.Except(dialog.LoginInfos);
            bool changed = removedLogins.Count() > 0;
            // Copied into a list first because RemoveLoginInfo changes LoginInfos while the lazy
            // Except query is still reading it.
            foreach(LoginInfo info in new List<LoginInfo>(removedLogins)) {
                LoginInfoHandler.RemoveLoginInfo(info.Name);
            }
            LoginInfoHandler.PersistData();
            // True only when a login was removed; server removals and the password-saving choice
            // do not count.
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
            this.ShowMessage(ClientJsonHandler.ValueFrom(data), null, AlertVm.LuaAlert);
        }
        private void RegisterKeyHandlers() {
            this.PreviewKeyDown += HandleShortcutKeyDown;
            this.PreviewKeyUp += HandleTreeKeyDown;
        }
        private void OnTimerElapsed(object sender, ElapsedEventArgs e) {
            this.CheckConnection();
        }
    }
}
