// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): what a field's values are sorted by.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldSortMode
    {
        ByDisplayText
    }
}
