// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles a change of a data control's ItemsSource.
namespace DevExpress.Xpf.Grid
{
    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);
}
