// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the order of a sorted column.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }
}
