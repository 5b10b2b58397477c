// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): kinds of tile
// map; none is named by the callers.
namespace DevExpress.Xpf.Map
{
    public enum BingMapKind
    {
    }
}
