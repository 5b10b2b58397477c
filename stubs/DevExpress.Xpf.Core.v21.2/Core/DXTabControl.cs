// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a tab control; it
// behaves as the WPF TabControl.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabControl : TabControl
    {
    }
}
