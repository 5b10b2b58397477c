/*
 * Binds data when the layout control loads and loads the layout once, logging failures and, for a
 * failed layout load, showing a dialog and returning false.
 */
using Common.Logging;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private async void dxLayoutControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The first await yields the Task that BindAsync returns on the dispatcher; the
                // second waits for it to finish, so its exceptions reach the catch.
                await await Dispatcher.InvokeAsync(() => BindAsync());
            }
            catch (Exception ex)
            {
                // An async void handler has no caller to receive exceptions, so they are logged
                // here.
                ClientLogExtensions.Log(this, ex, null, true, LogLevel.Error);
            }
        }

        private async Task<bool> EnsureLayoutLoadedAsync(object sender)
        {
            if (isFormLoaded)
                return true;

            try
            {
                ClientLogExtensions.Log(this, "Lade Layout", null);
                // Set before awaiting, so a call arriving while loading is under way returns true
                // without loading again.
                isFormLoaded = true;
                await await Dispatcher.InvokeAsync(() => LoadLayout(sender));
                return true;
            }
            catch (Exception ex)
            {
                // Only a failed load clears the flag, so a later call tries to load again.
                isFormLoaded = false;
                ClientLogExtensions.Log(this, ex);
                DialogManager.ShowMessageDialog(string.Format("Fehler beim laden der Felder. Bitte Logs prüfen\n{0}", ex.Message),
                    DevExpress.Xpf.Core.DialogButtons.Ok);
            }

            return false;
        }
    }
}
