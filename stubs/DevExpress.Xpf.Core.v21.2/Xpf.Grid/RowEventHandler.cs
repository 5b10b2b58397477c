// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles an event of a grid row.
namespace DevExpress.Xpf.Grid
{
    public delegate void RowEventHandler(object sender, RowEventArgs e);
}
