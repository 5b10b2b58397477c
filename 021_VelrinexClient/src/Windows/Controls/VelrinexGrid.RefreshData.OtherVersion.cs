/*
 * Reloads the grid's object data into a second server-backed table and copies that table's current
 * row into the grid's own current row. The requested fields are the object's non-collection fields
 * plus any visible grid column not yet named. The table is opened before it is refreshed or
 * filtered, and isRefreshing stays false only while the row is copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Database;
using DevExpress.Mvvm;
using DevExpress.XtraPrinting;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {
        private async Task RefreshData()
        {
            cFieldNames fieldNames = new cFieldNames();
            cFields fields = await this.Connector.GetObjectFields(this.ObjectName);
            // Collection-typed fields are left out of the requested field list.
            fieldNames.AddRange(fields.Where(x => x.Value.data_type != cFieldType.collection).Select(x => x.Value.name));
            GridColumnCollection columns = this.gridDataControl1.Columns;
            // Columns whose field name is already in the list are skipped.
            foreach (GridColumn column in columns.Where(x => !fieldNames.Contains(x.FieldName))
                .Where(this.IsColumnVisible))
            {
                fieldNames.Add(column.FieldName);
            }
            this.secondaryDataTable = new ServerConnectorDataTable(this.Connector, this.ObjectName, fieldNames) { MaxRecords = -1 };
            await this.secondaryDataTable.Open(null, null);
            // With no filter the table is simply refreshed; otherwise the current filter is
            // applied with the saved grid sorting.
            if (this.CurrentFilter.IsEmpty)
            {
                await this.secondaryDataTable.RefreshAsync(true);
            }
            else
            {
                await this.secondaryDataTable.FilterAsync(this.GridSettings.Sorting, this.CurrentFilter);
            }
            this.isRefreshing = false;
            IDataRow row = this.GridOption.DataSource.CurrentRow;
            // Only filterable columns are copied, each read by field name from the secondary
            // table's current row.
            foreach (GridColumn column in this.gridDataControl1.Columns.Where(this.IsColumnFilterable))
            {
                row.SetValue(column.FieldName, this.secondaryDataTable.CurrentRow.GetValue(column.FieldName).Value);
            }
            this.isSelectionChanged = true;
            this.isRefreshing = true;
        }
    }
}
