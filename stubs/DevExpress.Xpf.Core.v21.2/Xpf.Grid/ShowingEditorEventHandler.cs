// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): handles an editor about to open.
namespace DevExpress.Xpf.Grid
{
    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);
}
