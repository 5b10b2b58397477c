// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a captioned group of
// gallery entries.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class GalleryItemGroup : FrameworkContentElement
    {
    }
}
