// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the size classes of a
// tile, smallest first.
namespace DevExpress.Xpf.LayoutControl
{
    public enum TileSize
    {
        ExtraSmall,
        Small,
        Large,
        ExtraLarge
    }
}
