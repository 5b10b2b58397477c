// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the frame with a
// header that a layout group shows as when its view is GroupBox.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class GroupBox : HeaderedContentControl
    {
    }
}
