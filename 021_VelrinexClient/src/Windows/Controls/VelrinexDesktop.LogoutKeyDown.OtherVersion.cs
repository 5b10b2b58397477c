/*
 * Runs three flows of the desktop control: logout, key handling and the steps before a phone call.
 * Logout releases the server connector before it flushes local data and closes elements, and it
 * stores the client GUID last. The phone-call steps post a cancellable event first and send the
 * block messages only if no handler cancelled it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using UserControl = System.Windows.Controls.UserControl;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer {
        //--------------------------------------------------------------------------------
        private async Task Logout(IServerConnector connector, string clientGuid) {
            await ConnectorHelpers.DestroyConnector(connector, clientGuid, true);
            connector.Disconnect();
            DataStore.Flush();
            CloseAllElements();
            Database.ClientGuid = clientGuid;
        }

        //--------------------------------------------------------------------------------
        private async void VelrinexDesktop_KeyDown(object sender, KeyEventArgs e)
        {
            if (Global.HotkeyDeveloperDashboard.IsMatch(e)) {
                try {
                    var view          = new Dashboard.Dashboard(this, this, DeveloperDashboardHandler.Instance);
                    // If Global.AppProgramname.value is "App", the title is "App - Developer
                    // Dashboard". If it is null, the title is just "Developer Dashboard".
                    view.ControlRoot.Title = ((Global.AppProgramname.value != null) ? Global.AppProgramname.value + " - " : "")+ "Developer Dashboard";
                    await Helpers.Wpf.DriverWpf.Instance.ShowUserControlDialog(this, view);
                } catch (Exception exc) {
                    // An error while the dashboard is built or shown is only logged, and the key
                    // is still marked handled.
                    Global.Log(exc);
                }
                e.Handled = true;
                return;
            }
            
            // Keys other than the dashboard hotkey go to CheckLockedHandler.
            if (await CheckLockedHandler(e)) return;
        }

        //--------------------------------------------------------------------------------
        private async Task EventBeforePhoneCallSequence() {
            var callId       = GetCallId();
            var phoneNumbers = GetPhoneNumbers();
            // With no phone numbers nothing is posted, and otherwise only the first number is
            // used.
            if (phoneNumbers.Count <= 0) return;

            var ee = new EventBeforePhoneCall(this, callId, phoneNumbers[0]);
            await ControllerConnector.PostAsync(this, ee, "BeforeCallLink");
            // A BeforeCallLink handler can set Cancel to skip both block posts.
            if (ee.Cancel) return;

            if (await ControllerConnector.PostAsync(callId, phoneNumbers[0], "BeforeCallBlock", false) == false) {
                await ControllerConnector.PostAsync(callId, phoneNumbers[0], "AfterCallBlock", true);
            }
        }
    }
}
