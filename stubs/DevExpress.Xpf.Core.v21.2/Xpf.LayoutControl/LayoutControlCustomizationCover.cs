// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the cover that a layout
// control lays over its items while it is customized (layout chrome, no content of its own).
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControlCustomizationCover : Control
    {
    }
}
