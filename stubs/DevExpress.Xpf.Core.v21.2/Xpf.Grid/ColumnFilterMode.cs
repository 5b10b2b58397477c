// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what a column's filter
// lists: the values or their display texts.
namespace DevExpress.Xpf.Grid
{
    public enum ColumnFilterMode
    {
        DisplayText,
        DistinctValues
    }
}
