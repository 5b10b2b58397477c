// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the order of a field's values.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldSortOrder
    {
        Ascending
    }
}
