// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): what a field
// value cell shows: a value of the field, or a total.
namespace DevExpress.Xpf.PivotGrid
{
    public enum FieldValueType
    {
        Value,
        GrandTotal
    }
}
