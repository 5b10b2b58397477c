/*
 * Handles the dashboard's user-data editing and board reloading. Editing opens a modal text-input
 * dialog, and confirmed, non-blank input is trimmed and passed to UpdateUserData. The busy
 * indicator is turned on only after confirmation and is cleared in the finally block on every
 * exit. Loading and refresh both call ShowUserBoardInternal.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Dashboard with some functions
    /// </summary>
    public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
        private async void buttonEditUserData_Clicked(object sender, EventArgs e)
        {
            string text = "changepw";
            // The dialog is prefilled with the current user data, or with the fixed default when
            // UserDataText equals the empty string.
            if (this.UserDataText != string.Empty)
            {
                text = this.UserDataText;
            }

            WindowTextInput textInput = new(
                Controls.Resources.OwnOptionTitle,
                Controls.Resources.OwnOptionHint,
                text, Visibility.Collapsed, null, false);
            textInput.Owner = Application.Current.MainWindow;
            try
            {
                textInput.ShowDialog();
                // DialogResult is nullable, so only an explicit true continues.
                if (textInput.DialogResult.HasValue && textInput.DialogResult.Value)
                {
                    BusyIndicator.IsBusy = true;
                    // Whitespace-only input counts as empty. For example, "  abc " is sent as
                    // "abc".
                    if (textInput.InputText.Trim().Length <= 0)
                    {
                        MessageBox.Show(Controls.Resources.UserDataInputEmpty, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        return;
                    }

                    if (await this.UpdateUserData(textInput.InputText.Trim()))
                    {
                        MessageBox.Show(string.Concat(Controls.Resources.ServerActionCancelShowUser, textInput.InputText.Trim()), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                }
            }
            finally
            {
                BusyIndicator.IsBusy = false;
            }
        }

        private async void VelrinexDashboardOld_Loaded(object sender, RoutedEventArgs e)
        {
            await this.ShowUserBoardInternal();
        }

        /// <summary>
        /// Refresh reloads the board in the same way as the initial load.
        /// </summary>
        private async void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            await this.ShowUserBoardInternal();
        }
    }
}
