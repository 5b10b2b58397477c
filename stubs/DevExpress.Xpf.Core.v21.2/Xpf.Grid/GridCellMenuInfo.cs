// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): where the context menu of
// a row cell opened.
namespace DevExpress.Xpf.Grid
{
    public class GridCellMenuInfo : GridMenuInfo
    {
    }
}
