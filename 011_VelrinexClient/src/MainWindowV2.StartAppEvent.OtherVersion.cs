/*
 * Asks the server for the available global actions, lists them in a popup menu sorted by Sortname,
 * and shows that menu as a dialog owned by this window; any failure along the way is reported in a
 * message box.
 */
using System;
using System.Linq;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls;
using Velrinex.Forms;
using Unity;
using Unity.Injection;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client;

public partial class MainWindowV2 : Window, IMainWindowV2
{
    /// <summary>
    /// As an async void event handler it cannot be awaited by its caller, so the try/catch inside
    /// is where failures of the server round trip are handled.
    /// </summary>
    private async void OnStartAppEvent_handler(object sender, StartAppEventArgs e)
    {
        try
        {
            var menu = new VelrinexPopupMenu();
            var cmd = new VelrinexCommand(LuaInteropMainWindowV2, "ShowGlobalActionMenuEvent");
            var cmdEv = new ShowGlobalActionMenuEvent(menu, cmd.ToJson().ToJsonString());
            var resp = await Server.SendMessageGetResponse<VelrinexDesktop>(cmdEv);
            // Entries are added in ascending Sortname order rather than the order the server
            // returned them.
            foreach (var com in resp.GlobalActions.OrderBy(x => x.Sortname))
            {
                menu.AddEntry(com.NameOfCommand, com.DisplayName, "");
            }
        
            // Runs only after every entry is added; if the server returns no global actions, the
            // menu is still shown, just empty.
            menu.ShowDialog(this, true);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Exception when loading available global actions from server | Exception=" + ex);
        }
    }
}
