// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a cell editor of the tree view about to open.
namespace DevExpress.Xpf.Grid
{
    public class TreeListShowingEditorEventArgs : ShowingEditorEventArgs
    {
        public TreeListNode Node { get; set; }
    }
}
