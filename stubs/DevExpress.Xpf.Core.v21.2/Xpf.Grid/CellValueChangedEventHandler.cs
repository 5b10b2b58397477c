// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles a changed cell value.
namespace DevExpress.Xpf.Grid
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
