// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): where a context menu of
// the grid opened.
namespace DevExpress.Xpf.Grid
{
    public class GridMenuInfo
    {
        public ColumnBase Column { get; set; }
    }
}
