// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles a new row.
namespace DevExpress.Xpf.Grid
{
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
}
