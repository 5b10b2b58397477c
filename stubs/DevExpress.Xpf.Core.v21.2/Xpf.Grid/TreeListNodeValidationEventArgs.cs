// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a row of the tree view being checked.
namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeValidationEventArgs : GridRowValidationEventArgs
    {
        public TreeListNode Node { get; set; }
    }
}
