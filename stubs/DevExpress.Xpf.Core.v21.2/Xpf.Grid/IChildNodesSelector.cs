// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): hands the tree view the
// child items of an item.
using System.Collections;

namespace DevExpress.Xpf.Grid
{
    public interface IChildNodesSelector
    {
        IEnumerable SelectChildren(object item);
    }
}
