/*
 * Reloads one row from the server into the grid's local table. It either appends a new row or
 * overwrites the local row that matches the selected row's key. That key drives both the local
 * lookup and a server filter on the "ikjdZe9v08" field. The first server result is copied column
 * by column into the local row, and then the grid refreshes and reselects that key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task CreateOrUpdateRowAsync()
        {
            string searchText;
            IDataRow currentRow;
            ServerConnectorDataTable table;

            // With no selected row there is no key to search for, so the method logs and stops
            // before touching any table.
            if (SelectedRowsTable == null || SelectedRowsTable.RowCount == 0)
            {
                LogWriter.Write(this, NameLookup.GetString(186786), null, NameLookup.GetString(186916));
                return;
            }

            IDataRow selectedRow = SelectedRowsTable.Rows[0];
            searchText = selectedRow.Key;

            if (IsAddingNewRow)
            {
                // In add mode the blank row is appended first so the server values have a target.
                // Switching SelectionMode to None and back to Row resets the grid's selection.
                currentRow = ConnectorDataTable.Table.NewRow();
                ConnectorDataTable.Table.Rows.Add(currentRow);
                gridDataControl1.SelectionMode = MultiSelectMode.None;
                gridDataControl1.SelectionMode = MultiSelectMode.Row;
            }
            else
            {
                if (!string.IsNullOrEmpty(searchText))
                {
                    visibleRowCount = FindRowIndex(searchText);
                    // A result of -1 means the key is not in the local table, so there is nothing
                    // to update and no server query is made.
                    if (visibleRowCount == -1)
                    {
                        return;
                    }
                }
                currentRow = ConnectorDataTable.Table.Rows[visibleRowCount];
            }

            table = new ServerConnectorDataTable(Connector, ConnectorDataTable.ObjectName, (cFieldNames)null);
            // The field list is the union of the local field names, the filter field and any
            // declared fields, with each name added only once.
            table.FieldNames = new cFieldNames();
            foreach (string column in ConnectorDataTable.FieldNames)
            {
                table.FieldNames.Add(column);
            }
            if (!table.FieldNames.Contains("ikjdZe9v08"))
            {
                table.FieldNames.Add("ikjdZe9v08");
            }
            if (ConnectorDataTable.Fields != null)
            {
                foreach (KeyValuePair<string, cField> field in ConnectorDataTable.Fields)
                {
                    if (!table.FieldNames.Contains(field.Key))
                    {
                        table.FieldNames.Add(field.Key);
                    }
                }
            }

            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("ikjdZe9v08", eFieldComparison.Equal, (object)searchText));
            await table.Open(filter, null);

            // The control may have been disposed while awaiting the server, and the remaining
            // steps would write into it.
            if (disposed)
            {
                return;
            }

            // If the filter matched nothing, the local row keeps its values. An exception on any
            // column is logged and skips the columns after it.
            if (table.RowCount > 0)
            {
                try
                {
                    foreach (string column in table.FieldNames)
                    {
                        currentRow[column] = table.Rows[0][column];
                    }
                }
                catch (Exception ex)
                {
                    LogWriter.Write(this, NameLookup.GetString(186968), ex, NameLookup.GetString(186916));
                }
            }

            table?.Dispose();

            if (IsAddingNewRow)
            {
                IsAddingNewRow = false;
            }
            else
            {
                gridDataControl1.SelectedIndex = pendingRefreshCount;
            }
            RefreshGrid();
            // The same key used for the server filter is passed here to select the reloaded row
            // again.
            SelectRow(searchText);
        }
    }
}
