/*
 * Opens report views through the active workspace window and shows message boxes for the Lua user
 * interface. ShowReport awaits view creation and, if asked, awaits the created view's
 * WaitForClose, so a caller's await can span the view's whole lifetime. Both message box methods
 * hand the display to Execute.OnUiThread instead of calling the dialog directly.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.FilteringUI;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Map;
using DevExpress.Xpf.WindowsUI;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.DevExpress;
using Velrinex.Client.Common.Utils.SettingHelper;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.ControlsV2.Navigation.Tree;
using Velrinex.Client.Windows.ControlsV2.Navigation.Tree.Logic.Compact.SortDesk;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Handler;
using Velrinex.Client.Windows.Handler.VelrinexIcon;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database.Columns;
using Velrinex.Database.KeyValueStore;
using Velrinex.Database.SystemAction;
using static Velrinex.Client.Common.Localization.LocalizationUtils;
using Grid = Velrinex.Client.Windows.Controls.VelrinexGrid;
using TextBlock = Velrinex.Client.Windows.Controls.VelrinexTextBlock;

namespace Velrinex.Client.Windows.Lua
{
    public partial class UserInterfaceHandler : IUserInterface
    {
        /// <summary>
        /// Opens a report view through the active workspace window; when waitForClose is set, the
        /// returned task completes only after that view closes. onCloseAction is passed on to the
        /// view.
        /// </summary>
        public async Task ShowReport(string prefix, string objName, bool waitForClose, bool isModal, SettingObjectModel searchObject = null, Action onCloseAction = null, Dictionary<string, object> reportExtensions = null)
        {
            // The remaining parameters are passed through unchanged, and the result may be null.
            var viewInstance = await VelrinexWorkspace.GetInstance().ActiveWorkspaceWindow.CreateViewIfNotExists(prefix, objName, isModal, true, searchObject, onCloseAction, reportExtensions);
            // A null view skips the wait, so the task completes as soon as creation returns, even
            // when waitForClose is set.
            if (waitForClose && viewInstance != null)
            {
                await viewInstance.WaitForClose();
            }
        }

        /// <summary>
        /// Shows a single OK dialog with an exclamation icon; the title argument is not passed to
        /// the dialog.
        /// </summary>
        public void ShowMessageBox(string msg, string title = "")
        {
            Execute.OnUiThread(() =>
            {
                VelrinexMessageBox.Show(msg, MessageBoxButton.OK, MessageBoxImage.Exclamation, null, true);
            });
        }

        /// <summary>
        /// Unlike ShowMessageBox, this passes the title and uses the DialogButtons.Ok set with no
        /// icon.
        /// </summary>
        public void ShowDevExpressMessageBox(string msg, string title = "", List<KeyValuePair<string, Func<string>>> customButtons = null)
        {
            Execute.OnUiThread(() =>
            {
                VelrinexMessageBox.Show(msg, DialogButtons.Ok, title, MessageBoxImage.None, null, null, null, null, null, false);
            });
        }
    }
}
