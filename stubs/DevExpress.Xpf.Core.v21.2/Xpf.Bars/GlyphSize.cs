// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the size of a bar
// item's glyph.
namespace DevExpress.Xpf.Bars
{
    public enum GlyphSize
    {
        Default,
        Small,
        Large,
        Custom
    }
}
