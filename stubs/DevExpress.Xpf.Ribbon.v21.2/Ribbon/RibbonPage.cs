// Stand-in for the WPF control suite's ribbon (see DevExpress.Xpf.Ribbon.v21.2.csproj): a page (tab) of the ribbon.
using System.Windows;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonPage : FrameworkContentElement
    {
    }
}
