// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a grid column's
// rows are grouped; only the intervals the callers name.
namespace DevExpress.XtraGrid
{
    public enum ColumnGroupInterval
    {
        Default,
        Value,
        Date,
        DateMonth,
        DateYear,
        DateRange,
        Alphabetical,
        DisplayText
    }
}
