using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Classes.IReportUIGrid
    {

        /// <summary>
        /// Moves the grid selection by step rows (negative moves up, positive moves down); with
        /// extendSelection the rows passed over stay selected, otherwise only the row reached is
        /// selected.
        /// </summary>
        public void SelectDataRow(int step, bool extendSelection)
        {
            // With nothing selected, the move starts from handle 0.
            int absoluteRow = 0;
            int[] selectedIndices = gridDataControl1.SelectedItemIndices;
            if (selectedIndices.Length != 0)
            {
                absoluteRow = selectedIndices[0];
                // Focus is set to the first selected row because the move calls below step from
                // the focused row, not from the selection.
                gridDataControl1.View.FocusedRowHandle = absoluteRow;
            }
            this.LogInfo($"Select row from {absoluteRow} moving {(step < 0 ? "up" : "down")}", null, "GridControl SelectDataRow");

            try
            {
                Common.DataLayer.IDataTable table = ConnectorDataTable?.Table;
                // An empty table has no row to move to, so only a single step up is treated as
                // leaving the grid at the top; any other step does nothing.
                if (table != null && ConnectorDataTable.Table.Rows.Count == 0)
                {
                    if (step == -1)
                    {
                        breakOutTopHandler?.Invoke(this, EventArgs.Empty);
                    }
                }
                else if (step < 0)
                {
                    // Counts down from 0 to step, so step -3 runs three times.
                    for (int count = 0; count > step; count--)
                    {
                        // A visible index of 0 or less means the start row is at the top; the
                        // handler fires on each remaining pass and no row is moved.
                        if (Grid.GetRowVisibleIndexByHandle(absoluteRow) <= 0)
                        {
                            breakOutTopHandler?.Invoke(this, EventArgs.Empty);
                        }
                        else if (extendSelection)
                        {
                            // The start row is selected again before each move so an extended
                            // selection keeps its anchor; absoluteRow is not updated inside the
                            // loop.
                            Grid.SelectItem(absoluteRow);
                            Grid.View.MovePrevRow();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                        else
                        {
                            Grid.View.MovePrevRow();
                            // Clearing after the move keeps only the newly focused row selected.
                            ClearSelection();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                    }
                }
                else
                {
                    // A step of 0 runs no pass here, so only the focus set above takes effect.
                    for (int count = 0; count < step; count++)
                    {
                        if (extendSelection)
                        {
                            Grid.SelectItem(absoluteRow);
                            Grid.View.MoveNextRow();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                        else
                        {
                            Grid.View.MoveNextRow();
                            ClearSelection();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a keyboard step never throws to the
                // caller.
                this.LogError(ex, "GridControl SelectDataRow");
            }
        }

        /// <summary>
        /// True if the server has an Html object by this name, otherwise a Report object; any
        /// server error is logged and gives false.
        /// </summary>
        private async Task<bool> HasObjectAsync(Common.DataLayer.ServerClasses.IServerConnector connector, string objName)
        {
            return await Task<bool>.Run(
                async () =>
                {
                    bool retval = false;
                    try
                    {
                        // The Report lookup only runs when no Html object was found.
                        if (await connector.ObjectExists(objName, Common.DataLayer.ServerClasses.DatabaseObjectType.Html))
                        {
                            retval = true;
                        }
                        else if (await connector.ObjectExists(objName, Common.DataLayer.ServerClasses.DatabaseObjectType.Report))
                        {
                            retval = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogError(ex, "checkObjectExists");
                    }

                    return retval;
                });
        }
          /// <summary>
          /// Checks the Html type only, and unlike HasObjectAsync leaves server errors to the
          /// caller.
          /// </summary>
          private async Task<bool> HasNamedObjectAsync(Common.DataLayer.ServerClasses.IServerConnector connector, string objName)
          {
            return await Task<bool>.Run(
                () =>
                {
                    return connector.ObjectExists(objName, Common.DataLayer.ServerClasses.DatabaseObjectType.Html);
                      });
        }
        public cOrderBy GetActiveGridOrderBy()
        {
            List<DevExpress.Xpf.Grid.GridSortInfo> sortInfos = null;
            // Without loaded data, or for a pivot grid, the sort order is rebuilt from SortFields
            // and the column definitions instead of being read from the grid.
            if (Grid != null && ConnectorDataTable.Table != null && !this.isPivotGrid)
            {
                sortInfos = this.Grid.SortInfo.ToList();
            }
            else if (this.SortFields.Count > 0)
            {
                sortInfos = SortInfoHelper.GetSortInfos(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, this.columnDefinitions);
            }

            cOrderBy orderBy = new cOrderBy();
            if (sortInfos != null)
            {
                // Only entries accepted by MatchesSortField become order fields; with no sort
                // source the result is an empty order.
                foreach (var entry in sortInfos.Where(MatchesSortField))
                {
                    // Any direction other than Ascending is passed as descending.
                    orderBy.OrderByFields.Add(new cOrderByField(entry.FieldName, entry.SortOrder == ListSortDirection.Ascending));
                }
            }
            return orderBy;
        }


        /// <summary>
        /// Takes every grid sort entry in grid order, with no filtering.
        /// </summary>
        public cOrderBy GetActiveOrderByBI()
        {
            cOrderBy order = new cOrderBy();

            DevExpress.Xpf.Grid.GridSortInfo[] _sortInfo = this.Grid.SortInfo.ToArray();

            for (int i = 0; i < _sortInfo.Length; i++)
            {
                order.OrderByFields.Add(new cOrderByField(_sortInfo[i].FieldName, (_sortInfo[i].SortOrder == System.ComponentModel.ListSortDirection.Ascending)));
            }

            return order;
        }

        public async Task<cOrderBy> GetActiveOrderBy()
        {
            cOrderBy order = new cOrderBy();
            await Task.Run(
                () =>
                {
                    try
                    {

                        // A new entity has no rows to sort by, so it is ordered by the model id
                        // ascending.
                        if (this.isNewEntity)
                        {
                            if (this.model != null)
                            {
                                order.OrderByFields.Add(new cOrderByField(model.id, true));
                            }
                        }
                        else
                        {
                            if (this.model != null)
                            {
                                // Picks entries whose direction is neither Ascending nor
                                // Descending; only if one exists is the order built by
                                // getOrderByClause.
                                var query = from x in this.Grid.SortInfo
                                            where x.SortOrder != ListSortDirection.Ascending &&
                                                  x.SortOrder != ListSortDirection.Descending
                                            select new { x.FieldName, x.SortOrder };

                                if (query.Count() > 0)
                                {
                                    order = getOrderByClause();
                                }
                                else
                                {
                                    // Without columns the grid gives no order, so the model id
                                    // ascending is used.
                                    if (Grid.Columns.Count == 0)
                                    {
                                        order.OrderByFields.Add(new cOrderByField(model.id, true));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On error the partly built order is still returned.
                        this.LogError(ex, "GetActiveOrderBY");
                    }
                });
            return order;
        }

        public cOrderBy GetActiveGroupBy()
        {
            return null;
        }

    }
}
