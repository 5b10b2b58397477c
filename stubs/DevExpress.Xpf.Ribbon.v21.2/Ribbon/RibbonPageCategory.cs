// Stand-in for the WPF control suite's ribbon (see DevExpress.Xpf.Ribbon.v21.2.csproj): a category of ribbon pages (contextual tabs).
using System.Windows;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonPageCategory : FrameworkContentElement
    {
    }
}
