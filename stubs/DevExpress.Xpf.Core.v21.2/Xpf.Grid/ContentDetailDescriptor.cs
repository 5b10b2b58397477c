// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a detail shown under a
// master row through a content template.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class ContentDetailDescriptor : DetailDescriptorBase
    {
        public DataTemplate ContentTemplate { get; set; }
    }
}
