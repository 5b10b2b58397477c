/*
 * Pushes the grid's selected row outward. It reads the selected row key, optionally closes open
 * detail views, raises the after-select handler with event args, makes any master grid select the
 * same key, and refreshes a combo box from the stored selection value. Each step is awaited in
 * that order.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// When withoutClose is true, detail views stay open and the event args carry CloseForm
        /// false.
        /// </summary>
        private async Task FocusRow(bool withoutClose = false)
        {
            this.LogDebug("FocusRow: start", null, "VelrinexGrid.FocusRow");
            var _row_key = GetSelectedRowKey(true);
            // An empty key means no row is selected, so nothing is raised or synced.
            if (_row_key.Length > 0)
            {
                GridDetailObjectEventArgs arg = new GridDetailObjectEventArgs(new VelrinexObject(DataSetGrid.ObjectName, DataSetGrid.ObjectName, DataSetGrid.ObjectName, false), _row_key, false, false);
                if (!withoutClose)
                {
                    this.LogDebug("FocusRow: closing", null, "VelrinexGrid.FocusRow");
                    // The selection host is set busy before the close is awaited and is not reset
                    // in this method.
                    SelectionHost.IsBusy = true;
                    await CloseDetailsAsync();
                }
                arg.ParentContainer = ParentContainer;
                arg.CloseForm = !withoutClose;
                afterSelectRowHandler?.Invoke(this, arg);
                if (MasterGrid != null)
                    await MasterGrid.SelectRowAsync(_row_key, true);
                if (ComboBox == null)
                    return;
                // Records are loaded before the value is set, and a missing SELECTION_KEY item
                // sets an empty string.
                await ComboBox.LoadRecords();
                var selectionItem = GetSelectionItem("SELECTION_KEY");
                ComboBox.SetValue(selectionItem?.Value ?? string.Empty);
            }
            this.LogDebug("FocusRow: end", null, "VelrinexGrid.FocusRow");
        }
    }
}
