// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): an item of a menu or
// tool bar. It keeps its content; it draws nothing.
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
        public object Content { get; set; }

        public object Hint { get; set; }

        public ICommand Command { get; set; }

        public BarItemDisplayMode BarItemDisplayMode { get; set; }
    }
}
