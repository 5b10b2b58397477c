// Stand-in for the WPF control suite's ribbon (see DevExpress.Xpf.Ribbon.v21.2.csproj): a captioned group of items on a ribbon page.
using System.Windows;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonPageGroup : FrameworkContentElement
    {
    }
}
