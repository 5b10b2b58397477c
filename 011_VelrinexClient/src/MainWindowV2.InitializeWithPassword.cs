/*
 * Adds a fire-and-forget entry point to the main window that passes the control and entered
 * password on to InitializeForEnteredPassword.
 */
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.UserAccount;
using System.Windows;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, IMainWindowV2
    {
        /// <summary>
        /// Being async void, the caller cannot await completion, and exceptions from the awaited
        /// call are not returned to it as a task.
        /// </summary>
        private async void Initialize(ExpiredPasswordChangeControl expiredPwControl, string password)
        {
            await InitializeForEnteredPassword(expiredPwControl, password);
        }
    }
}
