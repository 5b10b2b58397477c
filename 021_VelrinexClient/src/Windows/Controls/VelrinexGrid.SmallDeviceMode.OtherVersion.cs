/*
 * Switches the grid's view between an editable configuration and a read-only, row-navigation
 * configuration, depending on the flag passed in. In the editable branch, the connector's
 * per-object permissions decide editing and the new-item row. The read-only branch first completes
 * any pending first load, then removes the new-item row and disables editing. The setting is
 * remembered in _isSmallDevice, so repeating the same value changes nothing.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Resources;
using System.Windows.Automation;
using System.Windows.Interop;
using System.Printing;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Controls;
using System.Threading.Tasks;
using Common.Logging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Parsing;
using Velrinex.Types;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Classes;
using DevExpress.XtraPrinting;
using System.Collections.Concurrent;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, 
                            IDatabaseObjectContainer, 
                            IDesktop,
                            IDesktopUserControlWithSettings,
                            ILuaExtensionContainer,
                            ITransversableElement, 
                            IFocusableElement, 
                            IReportUIGrid {
        /// <summary>
        /// Async because the read-only branch may await LoadData before locking the view.
        /// </summary>
        async Task SetSmallDeviceModeAsync(bool value) {

            TableView tableView = null;

            if(
                (this._isSmallDevice == value)
            ) return;
            // The flag is stored before any await, so a call with the same value arriving while
            // LoadData is pending returns at once.
            this._isSmallDevice = value;

            if(value) {
                {
                    this.Log("" + ObjectName, null, "");
                    // MouseDown opens the cell editor on the first click rather than on a later
                    // one.
                    gridDataControl1.View.EditorShowMode = EditorShowMode.MouseDown;
                    // Permission is asked of the connector using the table's ObjectName, so
                    // editing follows server-side rights.
                    gridDataControl1.View.AllowEditing = ConnectorDataTable.Connector.GetDatabaseObjectAllowEdit(ConnectorDataTable.ObjectName);
                    tableView = gridDataControl1.View as TableView;
                    if(tableView != null) {
                        {
                            // The new-item row appears at the bottom only when the connector
                            // allows adding rows to this object.
                            tableView.NewItemRowPosition = ConnectorDataTable.Connector.GetDatabaseObjectAllowAddNew(ConnectorDataTable.ObjectName) ? NewItemRowPosition.Bottom : NewItemRowPosition.None;
                        }
                        // This reads the AllowEditing value set above, so that assignment must
                        // come first; if the connector denies editing, navigation falls back to
                        // whole rows.
                        tableView.NavigationStyle = tableView.AllowEditing ? GridViewNavigationStyle.Cell : GridViewNavigationStyle.Row;
                    } else if(gridDataControl1.View is TreeListView) {
                        // Tree views always get cell navigation, whatever the edit permission.
                        gridDataControl1.View.NavigationStyle = GridViewNavigationStyle.Cell;
                    }
                    gridDataControl1.View.ShowFocusedRectangle = true;
                    this.Log("" + ObjectName + "", null, "");
                }
            } else {
                {
                    this.Log("" + ObjectName, null, "");
                    // The pending first load runs before the grid is locked, and isFirstLoad is
                    // cleared only after it completes. If LoadData throws, the flag stays set
                    // and the grid stays editable.
                    if(isFirstLoad) {
                        await LoadData();
                        isFirstLoad = false;
                    }
                    tableView = gridDataControl1.View as TableView;
                    if(tableView != null) {
                        // Only table views have a new-item row to remove.
                        tableView.NewItemRowPosition = NewItemRowPosition.None;
                    }
                    gridDataControl1.View.NavigationStyle = GridViewNavigationStyle.Row;
                    gridDataControl1.View.AllowEditing = false;
                    this.Log("" + ObjectName + "", null, "");
                }
            }
        }
    }
}
