/*
 * Rebuilds the grid's columns from a table-definition metadata set, then re-applies scripts,
 * layouts and filters, and can rebuild the bound data table from its current rows.
 * FillGridByTableDefinition binds a fresh server-connector table and creates one grid column per
 * data column. It then walks each metadata row and applies its field name, visibility, read-only
 * flag, order, header, width and client-side Lua script to the first grid column it matches. Once
 * columns are set, it runs the modifier script, filter-layout steps and multiselect handler, and
 * fills filters according to its flags. ReloadDataTableAsync copies the current rows into a new
 * table and passes it to LoadDataTableAsync.
 */
using DevExpress.Xpf.Editors;
using DevExpress.XtraPrinting;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using Velrinex.Client.Common.Logging;
using System.ComponentModel;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
    using Common.Logging;
    using Colors = Classes.MultilingualControls.Colors;
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml.
    /// </summary>
    public partial class VelrinexGrid : UserControl, ILuaExtensionContainer
    {
        /// <summary>
        /// Replaces the bound data table with a copy holding the same columns and rows, then
        /// reloads the grid from that copy.
        /// </summary>
        private async Task ReloadDataTableAsync()
        {
            // The reload happens only when a parent relation exists, it has a key column, and that
            // key column's field is present in the current table; otherwise nothing changes.
            if (FParentRelation == null)
                return;

            if (FParentRelation.KeyColumn == null)
                return;

            if (!FDataSource.DataTable.Columns.Contains(FParentRelation.KeyColumn.FieldName))
                return;

            IDataRowCollection drcData = FDataSource.Rows;
            IDataColumnCollection dccColumns = FDataSource.DataTable.Columns;
            // The copy is wrapped in a ServerConnectorDataTable tied to this grid's
            // ServerConnector, but only its Table is used below.
            ServerConnectorDataTable sctCopy = new ServerConnectorDataTable(ServerConnector);
            sctCopy.Table = new DataTableDesktop();

            foreach (IDataColumn dc in dccColumns)
            {
                // Only the name and data type of each column are carried over into the copy.
                sctCopy.Table.Columns.Add(dc.ColumnName, dc.DataType);
            }

            foreach (IDataRow drData in drcData)
            {
                // Each row is added by its ItemArray, so values keep the column order of the
                // source table.
                sctCopy.Table.Rows.Add(drData.ItemArray);
            }

            // The data source must point at the copy before LoadDataTableAsync runs on it.
            FDataSource.DataTable = sctCopy.Table;
            await LoadDataTableAsync(sctCopy.Table, true);
        }

        /// <summary>
        /// Builds and configures the grid columns from TableExpressionDefinition, then runs the
        /// post-setup steps. The three trailing flags decide how filters are filled at the end.
        /// </summary>
        public virtual async Task FillGridByTableDefinition(bool bSetFieldNames, bool doDefaultFilter, Dictionary<string, object> variables = null, bool disableGridListFilterCall = false, string filterText = null, bool clearFilterIfNoFilterIsSelected = false)
        {
            // With no table definition, column setup is skipped and only the script, layout and
            // filter steps after the loop run.
            if (TableExpressionDefinition != null)
            {
                IDataRowCollection drcData = TableExpressionDefinition.GetChild("structure").GetChild("structuresTable");

                // A new ServerConnectorDataTable becomes the grid source, and the existing columns
                // are cleared so each of its columns gets exactly one plain GridColumn.
                ServerConnectorDataTable sctMIDs = new ServerConnectorDataTable(TableExpressionDefinition.ServerConnector);
                Gridview.DataSource = sctMIDs;
                Gridview.Columns.Clear();
                foreach (DataColumn dc in sctMIDs.Columns)
                {
                    DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();
                    gridColumn.FieldName = dc.ColumnName;

                    Gridview.Columns.Add(gridColumn);
                }

                // Each metadata row configures at most one grid column, because both matching
                // branches end with break.
                foreach (IDataRow drData in drcData)
                {
                    string sColumn = drData["columnname"] as string;

                    foreach (GridColumn gridColumn in gridDataControl1.Columns)
                    {
                        #region columnname matching
                        // The first branch needs an exact, case-sensitive match. For example,
                        // columnname "Price" and FieldName "price" fail here and are handled by
                        // the case-insensitive branch below.
                        if (sColumn.Equals(gridColumn.FieldName)) // matching columnname
                        {
                            //overwrite FieldNames
                            if (bSetFieldNames)
                            {
                                string sFieldname = drData["fieldname"] as string;
                                // The continue here moves to the next grid column, not to the next
                                // metadata row, and it skips the remaining settings for this
                                // column.
                                if (sFieldname == null) //missing fields
                                    continue;

                                string sNewFieldname = sFieldname;
                                if (!string.IsNullOrEmpty(sNewFieldname)) //ignore empty fieldnames
                                    gridColumn.FieldName = sNewFieldname; //set columnname and fieldname
                            }


                            //overwrite visisbility
                            gridColumn.Visible = Convert.ToBoolean(drData["bVisible"]);
                            // A column that is not visible is also flagged bIsHidden. A visible
                            // column leaves that flag as it was.
                            if (!gridColumn.Visible)
                            {
                                gridColumn.bIsHidden = true;
                            }

                            //overwrite readonly
                            bool bReadonly = Convert.ToBoolean(drData["bReadonly"]);
                            if (gridColumn.ReadOnly != bReadonly)
                            {
                                gridColumn.ReadOnly = bReadonly;
                            }

                            //overwrite visible index
                            int nVisibleIndex = Convert.ToInt32(drData["visibleindex"]);
                            if (gridColumn.VisibleIndex != nVisibleIndex)
                            {
                                gridColumn.VisibleIndex = nVisibleIndex;
                            }

                            //execute ExecuteOnFilter
                            string workflowscript = WorkflowDecoder.RemoveNewLinesFromSQL(WorkflowDecoder.StringFromByteArray(drData["workflowscript"] as byte[]));
                            string bClientExecute = drData["bClientExecute"] as string;
                            // The script runs only when bClientExecute is the exact string "True".
                            // The values passed in as variables go to ExecuteLua.
                            if (bClientExecute.Equals("True"))
                            {
                                ExecuteLua(workflowscript, variables);
                            }
                            break;
                        }
                        #endregion

                        #region fieldname matching (in case of ExecuteOnFilter no matching necessary)
                        // A column is reached here only after the exact match failed, so this
                        // covers names that differ only in letter case. Unlike the first branch,
                        // it also sets the header, width and child columns.
                        if (gridColumn.FieldName.ToLower().Equals(sColumn.ToLower())) //matching fieldname
                        {
                            //overwrite FieldNames
                            if (bSetFieldNames)
                            {
                                string sAliasFromMetaDataFieldname = drData["fieldname"] as string;
                                if (sAliasFromMetaDataFieldname == null) //missing fields will not be filled
                                {
                                    continue;
                                }

                                if (!string.IsNullOrEmpty(sAliasFromMetaDataFieldname)) //empty fieldnames will be ignored
                                {
                                    // The alias replaces the field name only when no local filter
                                    // string exists for the current field name. The column is then
                                    // registered in the grid settings container under its new
                                    // name.
                                    dataColumnString = FColumnsUtilities.FindLocalFilterString(gridColumn.FieldName, this.FTableExpressionDefinition);
                                    if (sAliasFromMetaDataFieldname != null)
                                    {
                                        if (string.IsNullOrEmpty(dataColumnString))
                                        {
                                            gridColumn.FieldName = sAliasFromMetaDataFieldname; //fieldname is alias
                                            gridColumn.AddColumnToGridSettingsContainer();
                                        }
                                    }
                                }
                            }

                            //overwrite readonly
                            bool bReadonly = Convert.ToBoolean(drData["bReadonly"]);
                            if (gridColumn.ReadOnly != bReadonly)
                            {
                                gridColumn.ReadOnly = bReadonly;
                            }

                            //overwrite visisbility
                            gridColumn.Visible = Convert.ToBoolean(drData["bVisible"]);
                            if (!gridColumn.Visible)
                            {
                                gridColumn.bIsHidden = true;
                            }

                            //std displayname - if no displayname overwitten in translationsystem!!
                            if (drData["displayname1"] as string != null)
                            {
                                // displayname1 is used as the column header whenever it is a
                                // string. A DBNull or missing value leaves the header unchanged.
                                string sStdDisplayName = drData["displayname1"] as string;
                                gridColumn.Header = sStdDisplayName;
                            }

                            //overwrite visible index
                            gridColumn.VisibleIndex = drData["visibleindex"].ConvertToInt();

                            //StdWidth
                            if (drData["nwidth"] != System.DBNull.Value)
                            {
                                // A non-null nwidth is cast directly to int, and a DBNull width
                                // resets StdWidth to 0.
                                int nWidth = (int)drData["nwidth"];
                                gridColumn.StdWidth = nWidth;
                            } else
                            {
                                gridColumn.StdWidth = 0;
                            }

                            #region tableRelation
                            string sTableRelation = drData["tablerelation"] as string;
                            if (!string.IsNullOrEmpty(sTableRelation))
                            {
                                // A non-empty tablerelation adds the related child columns for
                                // this column, using the same bSetFieldNames setting.
                                await AddChildGridColumnsAsync(gridColumn, bSetFieldNames);
                            }
                            #endregion

                            //execute ExecuteOnFilter
                            string workflowscript = WorkflowDecoder.RemoveNewLinesFromSQL(WorkflowDecoder.StringFromByteArray(drData["workflowscript"] as byte[]));
                            string bClientExecute = drData["bClientExecute"] as string;

                            if (bClientExecute.Equals("True"))
                            {
                                ExecuteLua(workflowscript, variables);
                            }
                            // Stops scanning grid columns for this metadata row once a match has
                            // been applied.
                            break;
                        }
                        #endregion
                    }
                }
            }
            // Script columns get their standard width from the view's minimum width calculation.
            // This also overrides any width set from metadata.
            Gridview.Columns.ForEach(x =>
            {
                if(x is ScriptColumeumn)
                {
                    x.StdWidth = Gridview.View.CalcColumnMinWidth(x);
                }
            });

            // The modifier script runs after every column has been configured, so it sees the
            // final column setup.
            await FModifierLua.ExecuteModifierScriptAsync(null);
            if (_Grid_ToggleFilterButtonFilterlayout != null)
            {
                // The toggle-filter click handler is called directly with null sender and args
                // whenever the button exists.
                _Grid_ToggleFilterButtonFilterlayout_Click(null, null);
            }

            // Load Filter Layout.
            filter_Grid_Column.GetCompleteFilterLayout();

            // if not deactivated
            if (!_Grid_EnableMultiselect.IsChecked.ConvertToBool())
                _Grid_EnableMultiselect_Click(null, null);

            // Importing the filter layout from table metadata happens after the complete filter
            // layout has been loaded.
            if (FImportFilterLayoutFromTableMetaData)
                ImportFilterLayoutFromTablesMetaData();

            // With disableGridListFilterCall set, all filters and colorings are cleared before
            // FillFilter runs with its default argument. The clearFilterIfNoFilterIsSelected flag
            // is then not used.
            if (disableGridListFilterCall)
            {
                FColumnsUtilities._FStdFilterString = filterText;
                FColumnsUtilities.ClearAllFiltersAndColorings();
                FillFilter();
            }
            else
            {
                FColumnsUtilities._FStdFilterString = filterText;
                FillFilter(clearFilterIfNoFilterIsSelected);


                // The default filter is applied only when requested and when its button is both
                // checked and enabled. In that case the earlier fill is cleared and filters are
                // filled again.
                if (doDefaultFilter && _Grid_FileButtonDefaultFilter.IsChecked == true && this._Grid_FileButtonDefaultFilter.IsEnabled)
                {
                    FColumnsUtilities.ClearAllFiltersAndColorings();
                    FillFilter();
                }
            }
        }
    }
}
