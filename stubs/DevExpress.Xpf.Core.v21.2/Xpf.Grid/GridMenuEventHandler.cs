// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles a context menu about to open.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
}
