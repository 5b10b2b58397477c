// Stand-in for the WPF control suite's ribbon (see DevExpress.Xpf.Ribbon.v21.2.csproj): the ribbon
// bar at the top of a view; it shows its items.
using System.Windows.Controls;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonControl : ItemsControl
    {
    }
}
