// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): where the grid shows its search box.
namespace DevExpress.Xpf.PivotGrid
{
    public enum SearchFilterLocation
    {
        Top
    }
}
