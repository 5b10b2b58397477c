// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the aggregate a summary
// computes.
namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        None,
        Sum,
        Min,
        Max,
        Count,
        Average
    }
}
