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
    }
}
