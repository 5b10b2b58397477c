// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): where the row for a new
// record stands, if any.
namespace DevExpress.Xpf.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Bottom
    }
}
