// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles a changed selection.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
}
