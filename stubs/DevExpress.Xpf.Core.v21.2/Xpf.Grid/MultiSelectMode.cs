// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): whether several rows can
// be selected.
namespace DevExpress.Xpf.Grid
{
    public enum MultiSelectMode
    {
        None,
        Row
    }
}
