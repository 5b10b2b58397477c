// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the handler of
// AutoGeneratingColumn.
namespace DevExpress.Xpf.Grid
{
    public delegate void AutoGeneratingColumnEventHandler(object sender, AutoGeneratingColumnEventArgs e);
}
