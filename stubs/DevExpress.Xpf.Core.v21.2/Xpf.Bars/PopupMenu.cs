// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a context menu of bar
// items, taken as a WPF context menu.
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    public class PopupMenu : ContextMenu
    {
    }
}
