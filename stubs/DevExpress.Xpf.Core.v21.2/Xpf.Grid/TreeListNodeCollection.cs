// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the rows of a tree view
// level.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeCollection : Collection<TreeListNode>
    {
    }
}
