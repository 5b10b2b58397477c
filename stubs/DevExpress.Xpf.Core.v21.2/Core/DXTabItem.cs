// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a page of a
// DXTabControl; it behaves as the WPF TabItem.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabItem : TabItem
    {
    }
}
