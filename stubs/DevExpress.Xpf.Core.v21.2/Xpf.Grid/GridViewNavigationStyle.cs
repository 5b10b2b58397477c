// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): whether the keyboard
// moves between cells or between rows.
namespace DevExpress.Xpf.Grid
{
    public enum GridViewNavigationStyle
    {
        Cell,
        Row
    }
}
