// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what a menu item shows.
namespace DevExpress.Xpf.Bars
{
    public enum BarItemDisplayMode
    {
        Content,
        ContentAndGlyph
    }
}
