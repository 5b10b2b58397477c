// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles the display text of a cell.
namespace DevExpress.Xpf.Grid
{
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
}
