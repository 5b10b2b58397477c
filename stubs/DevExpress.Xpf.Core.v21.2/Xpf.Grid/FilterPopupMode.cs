// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the kind of a column's filter
// drop-down.
namespace DevExpress.Xpf.Grid
{
    public enum FilterPopupMode
    {
        CheckedList,
        DateSmart
    }
}
