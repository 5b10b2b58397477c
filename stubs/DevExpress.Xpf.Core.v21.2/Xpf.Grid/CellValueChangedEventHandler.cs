// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the handler of
// CellValueChanged.
namespace DevExpress.Xpf.Grid
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
