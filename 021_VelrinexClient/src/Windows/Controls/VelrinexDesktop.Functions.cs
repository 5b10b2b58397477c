/*
 * Runs async work behind an in-tab loading indicator, opens a user account settings view on a new
 * desktop, and empties this desktop's elements. The account data comes from the selected grid row
 * when a grid exists, otherwise only the real name comes from the current user. These members
 * share the desktop's grid, host and child-element state.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Static, so callers can pass a null desktop: the indicator is then skipped but func still
        /// runs.
        /// </summary>
        public static async Task GotoNextTab(VelrinexDesktop desktop, bool disableButtons, Func<Task> func)
        {
            try
            {
                desktop?.ShowLoadingInTab(disableButtons);

                await func();
            }
            finally
            {
                // In finally so the indicator is stopped even when ShowLoadingInTab or func throws; the
                // exception still reaches the caller.
                desktop?.CollapseLoadingInTab();
            }

        }

        public async Task AddUserAccount()
        {
            string login = null;
            string realName = null;

            // The grid takes priority over CurrentUser; with a grid but no selected row nothing is
            // opened.
            if (this.DeskRowData != null)
            {
                var data = this.DeskRowData.SelectedItem as DataRowView;
                if (data == null)
                {
                    return;
                }

                login = data.Row["c_account_user3"].ToString();
                realName = data.Row["c_account_user8"].ToString();
            }
            else if (this.CurrentUser != null)
            {
                // Without a grid, login stays null and only the real name is passed on.
                realName = this.CurrentUser.RealName;
            }

            // The settings control is created on a freshly created desktop, not on this one.
            var desktop = await this.VelrinexClient.CreateDesktopAsync(false, null);
            await UserAccountSettingsControl.CreateAsync(desktop, login, false, realName);
        }

        /// <summary>
        /// Contains no await, so it completes synchronously despite returning a Task.
        /// </summary>
        public async Task ClearElementsAsync()
        {
            this.LogInfo("<start message>", null, "<log category>");

            this.ChildElements.Clear();
            this.lcVariables.Children.Clear();
            // Assumes ContentHost.ActiveElement is not null.
            this.ContentHost.ActiveElement.SetActive(false);
            this.focusTarget = null;

            this.LogInfo("<end message>", null, "<log category>");
        }
    }
}
