// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the handler of
// SelectionChanged.
namespace DevExpress.Xpf.Grid
{
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
}
