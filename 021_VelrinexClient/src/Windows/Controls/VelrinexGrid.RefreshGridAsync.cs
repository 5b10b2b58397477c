/*
 * When the selection has changed, reloads a secondary data table attached to the grid. If that
 * table is in edit mode, it first copies one column's value from the table's first row into the
 * grid's current row. It then awaits the refresh, raises the after-refresh handler and clears the
 * table reference. Every path returns true.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Helpers;
using DataRow = System.Data.DataRow;
using DataRowView = System.Data.DataRowView;
using GridColumn = DevExpress.Xpf.Grid.GridColumn;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task<bool> RefreshGridAsync()
        {
            LogWriter.Log(this, string.Concat(NameLookup.Get(196114, NameLookup.ResourceSet), Name, NameLookup.Get(196180, NameLookup.ResourceSet)), null, NameLookup.Get(196202, NameLookup.ResourceSet));

            // Returns at once when no table is attached or the selection is unchanged, so repeated
            // calls do no work.
            if (secondaryDataTable == null || !isSelectionChanged)
            {
                LogWriter.Log(this, NameLookup.Get(196240, NameLookup.ResourceSet), null, NameLookup.Get(196202, NameLookup.ResourceSet));
                return true;
            }

            // The row-count check keeps the Rows[0] read below from failing on an empty table.
            if (secondaryDataTable.EditMode == eDataSetEditMode.Edit && secondaryDataTable.RowCount > 0)
            {
                // The casts give null when the view is not a TableView or the current item is not
                // a DataRowView, and then the copy is skipped.
                DataRowView vDataRowView = (gridDataControl1.View as TableView)?.DataControl.CurrentItem as DataRowView;
                if (vDataRowView != null)
                {
                    vDataRowView[NameLookup.Get(17076, NameLookup.ResourceSet)] = secondaryDataTable.Rows[0][NameLookup.Get(17076, NameLookup.ResourceSet)];
                }
            }

            // With no underlying table, the reference is kept and only the closing log runs.
            if (secondaryDataTable.Table != null)
            {
                LogWriter.Log(this, string.Concat(NameLookup.Get(196360, NameLookup.ResourceSet), Name, NameLookup.Get(196180, NameLookup.ResourceSet)), null, NameLookup.Get(196202, NameLookup.ResourceSet));
                await secondaryDataTable.RefreshAsync();
                // The handler runs after the awaited refresh, so listeners see the reloaded data.
                afterRefreshHandler?.Invoke(this, EventArgs.Empty);
                // Clearing the reference makes later calls exit at the first check until a new
                // table is assigned.
                secondaryDataTable = null;
            }

            LogWriter.Log(this, string.Concat(NameLookup.Get(196114, NameLookup.ResourceSet), Name, NameLookup.Get(196442, NameLookup.ResourceSet)), null, NameLookup.Get(196202, NameLookup.ResourceSet));
            return true;
        }
    }
}
