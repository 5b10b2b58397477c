/*
 * Reloads the secondary data table so that it holds only the rows whose "AND" field matches the
 * key of one row of the bound table. The requested field list combines the table's available
 * fields with flagged grid columns. The key comes from the given row index, or from the focused
 * row when no index applies.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Linq;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        #region VelrinexGrid - private methods

        /// <summary>
        /// A null or negative listIndex falls back to the focused row's key. For example, -1 uses
        /// GetFocusedKey(true), while 3 reads row 3 of DataBinding.Rows.
        /// </summary>
        private async Task UpdateData(int? listIndex)
        {
            cFieldNames fieldNames = new cFieldNames();

            cFields fields = await DataBinding.Connector.GetFieldsAsync(DataBinding.TableName);

            fieldNames.AddRange(fields.Where(field => IsFieldAvailable(field)).Select(field => field.Key));

            // Only flagged columns not already in the list are added, so a field named by both
            // sources is requested once.
            foreach (GridColumn column in gridDataControl1.Columns.Where(column => !fieldNames.Contains(column.FieldName)).Where(column => GetColumnFlag(column)))
                fieldNames.Add(column.FieldName);

            // Resets the table that holds the data.
            secondaryDataTable = new ServerConnectorDataTable(DataBinding.Connector, DataBinding.TableName, fieldNames);

            string filterValue = null;
            if (listIndex.HasValue && listIndex.Value >= 0)
            {
                // Gets the value from the selected row.
                filterValue = DataBinding.Rows[listIndex.Value]["AND"].ToString();
            }
            else
            {
                filterValue = GetFocusedKey(true);
            }

            // A null or empty key clears the table instead of opening it without a filter.
            if (!string.IsNullOrEmpty(filterValue))
            {
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("AND", eFieldComparison.Equal, filterValue));
                await secondaryDataTable.Open(filter, null);

                // The refresh runs only when the filtered open returned at least one row.
                if (secondaryDataTable.RowCount > 0)
                    await secondaryDataTable.RefreshAsync(true, false);
            }
            else
            {
                await secondaryDataTable.ClearAsync(true);
            }
        }
    #endregion
    }
}
