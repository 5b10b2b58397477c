/*
 * Wraps a password-change panel in a desktop tab and connects its Save, Save and Close, and Close
 * buttons to it. ShowAsync loads the panel for one user through a filter on that user's id. The
 * save handlers ask the panel to save, then hide the save buttons or close the tab on success.
 * When the panel raises its show-save event, both save buttons become visible again.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Database;
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Version_2.UserAccount;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls.Version_2.UserSettings
{
    /// <summary>
    /// Interaction logic for UserAccountSettingsControl.xaml
    /// </summary>
    public partial class UserAccountSettingsControl : UserControl
    {
        /// <summary>
        /// The desktop that owns this tab; it is used only to close the current tab.
        /// </summary>
        private VelrinexDesktop desktop;

        public UserAccountSettingsControl(VelrinexDesktop desktop)
        {
            this.InitializeComponent();
            this.desktop = desktop;
        }

        public Task ShowAsync(IServerConnector connector, string userId, bool verifyOldPassword = true)
        {
            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("iduserpropusr", Velrinex.Types.eFieldComparison.Equal, userId));
            return this.passwordChangeControl.ShowAsync(connector, filter, verifyOldPassword, false);
        }

        private async void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The buttons are hidden only when the save reports success, so a false result
                // leaves them in place for another try; any exception is logged rather than
                // escaping this async void handler.
                if (await this.passwordChangeControl.SaveChangesAsync())
                {
                    this.SaveBtn.Visibility = Visibility.Collapsed;
                    this.SaveCloseBtn.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex, null, true, LogLevel.Error, NameLookup.GetString(232730, NameLookup.ResourceSet));
            }

        }

        private async void SaveAndCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool result = await this.passwordChangeControl.SaveChangesAsync();
                // When the save returns false the tab stays open, which keeps the unsaved input on
                // screen.
                if (result)
                {
                    await this.desktop.CloseActualTab(false, true, false);
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex, null, true, LogLevel.Error, NameLookup.GetString(232684, NameLookup.ResourceSet));
            }
        }

        private async void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            await this.desktop.CloseActualTab(false, true, false);
        }

        private void PasswordChangeControl_ShowSaveButton(object sender, EventArgs e)
        {
            // Dispatcher.Invoke runs the visibility change on the control's UI thread, so the
            // handler works whichever thread raises the event.
            this.Dispatcher.Invoke(() =>
            {
                this.SaveBtn.Visibility = Visibility.Visible;
                this.SaveCloseBtn.Visibility = Visibility.Visible;
            });
        }
    }
}
