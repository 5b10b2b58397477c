// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the areas
// a field can stand in.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldArea
    {
        RowArea,
        ColumnArea,
        FilterArea,
        DataArea
    }
}
