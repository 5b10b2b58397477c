// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the handler of a
// change of the selected item.
namespace DevExpress.Xpf.Grid
{
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);
}
