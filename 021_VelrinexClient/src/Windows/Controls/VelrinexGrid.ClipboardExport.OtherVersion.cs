/*
 * Adds clipboard, selection, export and record-lookup members to the grid control.
 * PasteFromClipboard splits the clipboard text into lines and tab-separated fields and writes each
 * line into the new-item row, committing it and opening another new row after each one.
 * ExportToExcel builds a target path, selects every row if none is selected, and exports through
 * whichever view is active, TableView or TreeListView. During the export, OnCustomizeCellExport
 * rewrites the cells of report columns. GetSelectedUniqueFieldValues and GetActiveRecord read the
 * current selection or focused row against ConnectorDataTable.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;

using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using DevExpress.XtraPrinting;
using Velrinex.Client.Common.DataLayer;
using System.Windows.Documents;
using System.Windows;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        #region public

        public void CopyGUIDSToClipboard(bool bCopy)
        {
            try
            {
                BusyIndicator.SetBusy(true);
                // The busy indicator is switched on and off within this call, so it covers only
                // storing the flag and the log entry.
                clipboardCopyRequested = bCopy;
                this.LogInfo("CopyGUIDSToClipboard".WithData(new ObjectDescriptor(this.ConnectorDataTable.ObjectName, this.Name)));
            }
            catch (Exception ex)
            {
                this.LogException(ex, "CopyGUIDSToClipboard");
            }
            finally
            {
                BusyIndicator.SetBusy(false);
            }
        }

        public async Task PasteFromClipboard()
        {
            // Pasting happens only in a TableView that shows a new-item row and has that row
            // focused; in every other case the method does nothing.
            if(gridDataControl1.View is DevExpress.Xpf.Grid.TableView tableView)
            {
                if(tableView.NewItemRowPosition != NewItemRowPosition.None)
                {
                   if(tableView.FocusedRowHandle == DataControlBase.NewItemRowHandle)
                    {
                        string strClipboard = Clipboard.GetText();
                        // Removing carriage returns before splitting on line feeds handles both
                        // CRLF and LF text, so "a\tb\r\nc\td" gives the rows "a\tb" and "c\td".
                        string[] strRows = strClipboard.Replace("\r", "").Split("\n");
                        for (int i=0; i< strRows.Length; i++)
                        {
                            string[] strFields = strRows[i].Split("\t");
                            // The loop stops at whichever count runs out first. Extra fields are
                            // ignored, and columns beyond the last field keep their current
                            // values.
                            for (int j=0; j < tableView.VisibleColumns.Count && j < strFields.Length; j++)
                            {
                                // Fields map to visible columns by position, and only GridColumn
                                // instances receive a value.
                                if (tableView.VisibleColumns[j] is GridColumn)
                                {
                                    gridDataControl1.SetCellValue(tableView.FocusedRowHandle, tableView.VisibleColumns[j].FieldName, strFields[j]);
                                }
                            }
                            // Committing and refreshing before AddNewRow stores the pasted line
                            // and leaves the focus on a fresh new-item row, ready for the next
                            // line.
                            tableView.CommitEditing();
                            gridDataControl1.RefreshData();
                            tableView.AddNewRow();                            
                        }
                    }
                }
            }
        }

        public void Deselect()
        {
            this.ClearSelection();
        }

        public void SelectAll()
        {
            try
            {
                BusyIndicator.SetBusy(true);
                this.Grid.SelectAll();
            }
            finally
            {
                BusyIndicator.SetBusy(false);
                // Placed in finally so the selection state is refreshed even if SelectAll throws.
                this.UpdateSelection();
            }
        }

        public async Task<cFields> GetVisibleFieldsFirstLevel()
        {
            var visibleFields = new cFields();
            foreach (var f in this.ConnectorDataTable.Fields)
            {
                // The key is MasterField and SlaveField joined by a comma. The first field with a
                // given pair is kept and later ones with the same pair are skipped.
                if (visibleFields.ContainsKey(((cField)f.Value).MasterField + "," + ((cField)f.Value).SlaveField) == false)
                    visibleFields.Add(((cField)f.Value).MasterField + "," + ((cField)f.Value).SlaveField, (cField)f.Value);
            }

            return visibleFields;
        }

        public void ExportToExcel()
        {
            try
            {
                string strFileName = "";

                //Save the file without person interaction
                if (GridType == GridType.Report)
                    strFileName = System.IO.Path.Combine(Config.GetMasterDirectory, "Export") + this.ReportName + ".xlsx";
                else if (this.Settings.ActiveDesign != null)
                    strFileName = System.IO.Path.Combine(Config.GetMasterDirectory, "Export") + this.Settings.ActiveDesign.Design.Caption + ".xlsx";
                else
                    strFileName = System.IO.Path.Combine(Config.GetMasterDirectory, "Export") + string.Concat(this.ConnectorDataTable.ObjectName, this.ConnectorDataTable.ObjectName) + ".xlsx";

                // With no selection, every row is selected before the export runs.
                if (gridDataControl1.SelectedItems.Count == 0)
                    gridDataControl1.SelectAll();

                XlsxExportOptionsEx options = new XlsxExportOptionsEx()
                {
                    ExportType = DevExpress.Export.ExportType.DataAware,
                    TextExportMode = TextExportMode.Value
                };
                // Data-aware export calls this handler for each cell, which lets report columns be
                // converted.
                options.CustomizeCell += OnCustomizeCellExport;

                TableView dataview = gridDataControl1.View as TableView;
                if (dataview != null)
                {
                    // The total summary is switched on so it appears in the file, and it stays on
                    // after the export.
                    dataview.ShowTotalSummary = true;
                    dataview.ExportToXlsx(strFileName, options);
                }
                else
                {
                    TreeListView dtlv = gridDataControl1.View as TreeListView;
                    if (dtlv != null)
                    {
                        dtlv.ShowTotalSummary = true;
                        dtlv.ExportToXlsx(strFileName, options);
                    }
                }
                BusyIndicator.SetBusy(false);
                // UseShellExecute opens the written file in whatever application is associated
                // with .xlsx.
                Process.Start(new ProcessStartInfo(strFileName) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                this.LogException(ex, "Message");
                BusyIndicator.SetBusy(false);
                // The failure message is the localised prefix followed by the exception text.
                VelrinexMessageBox.Show(Localisation.Resources.ExportToExcelFailed + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
        }

        private void OnCustomizeCellExport(DevExpress.Export.CustomizeCellEventArgs e)
        {
            // FirstOrDefault over the field dictionary returns a default KeyValuePair when no
            // field has this column name, so the comparison below detects a column with no field.
            var field = this.ConnectorDataTable.Fields.FirstOrDefault(f => f.Value.ColumnName == e.ColumnFieldName);
            if (field.Equals(default(KeyValuePair<string, cField>)))
                return;

            if (field.Value.ControlType == eControlType.ReportUIGridColumn)
            {
                // Report column values are passed through rtfConverter. Setting Handled makes the
                // exporter write the converted value.
                e.Value = rtfConverter.Convert(e.Value, null, null, null);
                e.Handled = true;
            }
        }

        public List<UniqueFieldValues> GetSelectedUniqueFieldValues()
        {
            List<UniqueFieldValues> uniqueValues = new List<UniqueFieldValues>();
            // An empty selection falls back to the active record. A null SelectedRows skips both
            // branches and returns an empty list.
            if (this.TableView.SelectedRows != null && this.TableView.SelectedRows.Count == 0)
            {
                UniqueFieldValues values = this.GetUniqueFieldValuesFromActiveRecord();
                if (values != null)
                    uniqueValues.Add(values);
            }
            else if (this.TableView.SelectedRows != null)
            {
                foreach (var item in this.TableView.SelectedRows)
                {
                    if (item is DataRowView)
                    {
                        DataRowView dataRow = item as DataRowView;
                        var uniqueValue = new UniqueFieldValues();
                        // Each selected DataRowView yields one entry holding a value for every
                        // unique field of the table. Any other item type is skipped.
                        uniqueValue.AddRange(this.ConnectorDataTable.UniqueFields.Select(f => new UniqueFieldValue(f, dataRow.Row)));
                        uniqueValues.Add(uniqueValue);
                    }
                }
            }
            return uniqueValues;
        }

        public object GetActiveRecord()
        {
            // A single-row table returns its Fields collection. More than one row in RuntimeQuery
            // returns the focused grid row, and any other case returns null.
            if (this.ConnectorDataTable.RowCount == 1)
            {
                return this.ConnectorDataTable.Fields;
            }
            else if (this.ConnectorDataTable.RuntimeQuery.Rows.Count > 1)
            {
                return gridDataControl1.GetFocusedRow();
            }
            else
            {
                return default;
            }
        }

        /// <summary>
        /// A plain wrapper around activeRow with no validation or side effects.
        /// </summary>
        public string ActivateRow
        {
            get
            {
                return activeRow;
            }
            set
            {
                activeRow = value;
            }
        }

        #endregion
    }
}
