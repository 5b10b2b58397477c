// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the handler of
// ShowingEditor.
namespace DevExpress.Xpf.Grid
{
    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);
}
