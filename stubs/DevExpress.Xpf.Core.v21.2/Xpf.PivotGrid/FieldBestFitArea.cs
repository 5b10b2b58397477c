// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the parts
// of a field a best fit measures.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldBestFitArea
    {
        None,
        FieldHeader,
        FieldValue,
        Cell,
        All
    }
}
