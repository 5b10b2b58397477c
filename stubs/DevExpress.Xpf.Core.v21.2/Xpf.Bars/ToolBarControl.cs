// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a tool bar placed
// directly in a view, holding its bar items.
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    public class ToolBarControl : ItemsControl
    {
    }
}
