// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): which
// totals a field shows.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldTotalsVisibility
    {
        AutomaticTotals,
        CustomTotals,
        None
    }
}
