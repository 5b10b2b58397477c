// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): where the grid puts its grand totals.
namespace DevExpress.Xpf.PivotGrid
{
    public enum GrandTotalsPosition
    {
        None
    }
}
