// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a layout control that
// arranges its items as tiles.
namespace DevExpress.Xpf.LayoutControl
{
    public class TileLayoutControl : LayoutControl
    {
    }
}
