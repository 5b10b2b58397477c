// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a cell of the grid: its
// row and column.
namespace DevExpress.Xpf.Grid
{
    public class GridCell
    {
        public GridCell(int rowHandle, ColumnBase column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }

        public ColumnBase Column { get; }
    }
}
