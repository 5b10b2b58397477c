// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a changed cell of the tree view.
namespace DevExpress.Xpf.Grid
{
    public class TreeListCellValueChangedEventArgs : CellValueChangedEventArgs
    {
        public TreeListNode Node { get; set; }
    }
}
