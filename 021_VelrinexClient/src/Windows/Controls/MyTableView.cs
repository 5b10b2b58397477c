using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The table view of VelrinexGrid (its myTableView, set as the view of gridDataControl1).
    /// </summary>
    public class MyTableView : TableView
    {
        /// <summary>
        /// Drops what the view holds of the grid's data before the grid releases its columns and
        /// rows: the format conditions (they name the columns) and the data context.
        /// </summary>
        public void Cleanup()
        {
            FormatConditions.Clear();
            DataContext = null;
        }
    }
}
