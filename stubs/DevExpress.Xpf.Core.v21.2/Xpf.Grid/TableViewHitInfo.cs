// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what a point of the table
// view hits: a row, a cell of it, a column.
namespace DevExpress.Xpf.Grid
{
    public class TableViewHitInfo
    {
        public int RowHandle { get; set; } = -1;

        public ColumnBase Column { get; set; }

        public bool InRow { get; set; }

        public bool InRowCell { get; set; }

        /// <summary>
        /// The kind of element hit; None where the point hits nothing of the view.
        /// </summary>
        public TableViewHitTest HitTest { get; set; } = TableViewHitTest.None;
    }
}
