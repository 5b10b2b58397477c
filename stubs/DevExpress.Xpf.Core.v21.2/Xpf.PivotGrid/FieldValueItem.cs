// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the data of
// one field value cell, the data context of a field value template.
namespace DevExpress.Xpf.PivotGrid
{
    public class FieldValueItem
    {
        public PivotGridField Field { get; set; }

        public object Value { get; set; }
    }
}
