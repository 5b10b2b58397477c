// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the element
// a context menu is opened over.
namespace DevExpress.Xpf.PivotGrid
{
    public enum PivotGridMenuType
    {
        Header,
        FieldValue,
        FieldListHeader
    }
}
