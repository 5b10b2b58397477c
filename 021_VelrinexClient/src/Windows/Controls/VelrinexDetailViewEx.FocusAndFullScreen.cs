/*
 * Handles focus requests and full-screen display for syntax editors in the detail view. A focus
 * request is queued on the application dispatcher, which later moves keyboard focus to the active
 * field or, when none is set, to the layout control. When an editor asks for full screen, it is
 * moved out of its parent panel into an overlay container, and it goes back to that parent when
 * the request is withdrawn. The dragSource field remembers the parent between the two calls.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDetailViewEx.xaml
    /// </summary>
    [UsedByPlugins("VelrinexDetailViewEx", ModuleName = new string[] { "ManagementSuite", "EasyCheck", "Device", "WarehouseOrders/OrderFlow" })]
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {

        #region Methoden (public)


        [UsedByPlugins("VelrinexDetailViewEx", ModuleName = new string[] { "ManagementSuite", "EasyCheck", "Receiving", "InventoryCount", "Device", "WarehouseOrders/OrderFlow" })]
        public new void Focus()
        {
            // BeginInvoke queues the focus change to run later on the UI thread, after the caller
            // has returned, rather than during the current call.
            Application.Current.Dispatcher.BeginInvoke(new Action(ResetView));
        }

        /// <summary>
        /// Puts the view back to its start for the user: the keyboard focus goes to the active
        /// field, else to the layout.
        /// </summary>
        private void ResetView()
        {
            focus();
        }

        private void focus()
        {
            if (currentField != null)
            {
                try
                {
                    // An exception thrown while focusing the field is logged and not rethrown, so
                    // a failed focus does not reach the dispatcher.
                    currentField.Focus();
                }
                catch (Exception ex)
                {
                    this.LogError(ex, "Unknwon.Exception.Caption", true);
                }
            }
            else if(layoutControl != null)
            {
                layoutControl.Focus();
            }
        }

        public async Task<bool> CreateLayoutFromJSONSetting(string value)
        {
            // Passes InitForm's result for the JSON setting string straight back to the caller.
            return await InitForm(value);
        }

        private void OnWindowStateChangeRequested(VelrinexSyntaxEditor sender, WindowStateChangeRequestEventArgs e)
        {
            var ct = sender;

            if (e.Requested)
            {
                pnlFullScreenContainer.Visibility = Visibility.Visible;
                // The parent is kept here so the else branch can put the editor back into the same
                // panel.
                dragSource = ct.Parent;
                (dragSource as Panel).Children.Remove(ct);
                // The editor is removed from its old parent first, because a WPF element can have
                // only one logical parent. Stretch alignment then makes it fill the overlay.
                pnlFullScreenContainer.Children.Add(ct);
                ct.HorizontalAlignment = HorizontalAlignment.Stretch;
                ct.VerticalAlignment = VerticalAlignment.Stretch;

            }
            else
            {
                // Hidden hides the overlay but keeps its layout space, unlike Collapsed.
                pnlFullScreenContainer.Visibility = Visibility.Hidden;
                (pnlFullScreenContainer).Children.Remove(ct);
                (dragSource as Panel).Children.Add(ct);

            }
        }




        #endregion Methoden (public)
    }
}
