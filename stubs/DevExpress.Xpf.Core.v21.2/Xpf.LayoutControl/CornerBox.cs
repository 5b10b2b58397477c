// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the box in the corner
// where a layout group's two scroll bars meet (layout chrome, no content of its own).
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class CornerBox : Control
    {
    }
}
