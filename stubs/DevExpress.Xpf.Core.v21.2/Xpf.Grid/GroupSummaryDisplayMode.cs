// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): where group
// summaries are shown.
namespace DevExpress.Xpf.Grid
{
    public enum GroupSummaryDisplayMode
    {
        AlignByColumns
    }
}
