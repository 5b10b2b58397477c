// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): one entry of a gallery
// (a grid of pictured choices in a bar or ribbon).
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class GalleryItem : FrameworkContentElement
    {
    }
}
