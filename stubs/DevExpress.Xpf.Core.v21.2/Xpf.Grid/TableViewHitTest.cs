// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the kinds of element of the
// table view that a point can hit.
namespace DevExpress.Xpf.Grid
{
    public enum TableViewHitTest
    {
        None,
        ColumnHeaderPanel,
        ColumnHeader,
        RowCell
    }
}
