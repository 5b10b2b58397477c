// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): how a
// field's values are grouped.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldGroupInterval
    {
        Default,
        DateYear,
        DateQuarter,
        DateMonth
    }
}
