// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): one item of a form
// layout, its content under a label.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutItem : HeaderedContentControl
    {
        public object Label
        {
            get { return Header; }
            set { Header = value; }
        }
    }
}
