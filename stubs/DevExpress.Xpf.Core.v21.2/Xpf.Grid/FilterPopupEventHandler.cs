// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj).
namespace DevExpress.Xpf.Grid
{
    public delegate void FilterPopupEventHandler(object sender, FilterPopupEventArgs e);
}
