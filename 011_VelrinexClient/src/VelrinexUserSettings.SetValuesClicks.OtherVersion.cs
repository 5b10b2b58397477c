/*
 * Starts copying settings onto this control from three buttons: one copies from the user chosen in
 * a combo box, one calls copySourceUser with no source and logs any failure, and one runs a helper
 * for another user while a loading indicator shows.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Logging;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaction logic for VelrinexUserSettings.xaml
    /// </summary>
    public partial class VelrinexUserSettings : UserControl, IPluginObject, IDesktopUserControl
    {
        private async void OtherUserClick(object sender, RoutedEventArgs e)
        {
            var userInput = ComboBoxUserSource.GetItem() as SelectedUserItem;
            // The as cast yields null when nothing suitable is selected, so the click then does
            // nothing.
            if (userInput != null)
                await copySourceUser(userInput.GUID);
        }

        private async void ButtonSetValuesClick(object sender, RoutedEventArgs e)
        {
            // An async void handler has no caller to catch errors, so failures are logged here.
            try
            {
                await copySourceUser(null);
            }
            catch (Exception ex)
            {
                VelrinexLogger.Log(ex, null, false, null, LogLevel.Error, "Applying the default settings failed.");
            }
        }

        private async void OnSetValuesOtherUserClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ShowLoading();

            // ContinueWith runs after completion, fault or cancellation alike, so the loading
            // indicator is hidden in each case.
            await OtherUserSettingsHelper.DoOtherUser(XI8OQjVACE, this.Dispatcher)
                .ContinueWith(x =>
                {
                    this.HideLoading();
                });
        }
    }
}
