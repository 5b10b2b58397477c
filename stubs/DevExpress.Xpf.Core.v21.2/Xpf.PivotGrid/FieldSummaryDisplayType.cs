// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): how a data
// field's summaries are shown.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldSummaryDisplayType
    {
        Default,
        AbsoluteVariation,
        PercentVariation,
        PercentOfColumn,
        PercentOfRow,
        PercentOfColumnGrandTotal,
        PercentOfRowGrandTotal,
        PercentOfGrandTotal,
        RankInColumnSmallestToLargest,
        RankInRowSmallestToLargest,
        RankInColumnLargestToSmallest,
        RankInRowLargestToSmallest,
        Index
    }
}
