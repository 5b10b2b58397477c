// Stand-in for the WPF control suite's ribbon (see DevExpress.Xpf.Ribbon.v21.2.csproj): a gallery shown
// as an item of a ribbon group.
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonGalleryBarItem : BarItem
    {
    }
}
