// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a row of the tree view.
namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
    }
}
