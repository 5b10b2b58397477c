using System;
using System.Threading.Tasks;
using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Helpers the list (VelrinexGrid) calls on its grid control.
    /// </summary>
    public static class GridControlExtensions
    {
        /// <summary>
        /// Runs <paramref name="task"/> (a column or layout rebuild, VelrinexGrid.SetColumns) with the
        /// grid's data updates held back, and lets them through again when the task ends, also when
        /// it fails.
        /// </summary>
        public static async Task PerformTaskWithGridCacheDisabled(this GridControl grid, Func<Task> task)
        {
            grid.BeginDataUpdate();
            try
            {
                await task();
            }
            finally
            {
                grid.EndDataUpdate();
            }
        }

        /// <summary>
        /// As above; afterwards the grid's data is refreshed when <paramref name="refreshData"/> is
        /// true, and the focus goes back to the row it stood on when <paramref name="keepFocusedRow"/>
        /// is true.
        /// </summary>
        public static async Task PerformTaskWithGridCacheDisabled(this GridControl grid, Func<Task> task, bool refreshData, bool keepFocusedRow)
        {
            int focusedRowHandle = grid.View?.FocusedRowHandle ?? 0;
            await grid.PerformTaskWithGridCacheDisabled(task);
            if (refreshData)
            {
                grid.RefreshData();
            }
            if (keepFocusedRow && grid.View != null)
            {
                grid.View.FocusedRowHandle = focusedRowHandle;
            }
        }
    }
}
