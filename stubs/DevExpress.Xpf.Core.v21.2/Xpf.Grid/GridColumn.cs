// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column of the grid
// control.
namespace DevExpress.Xpf.Grid
{
    public class GridColumn : ColumnBase
    {
        public string DisplayFormat { get; set; }
    }
}
