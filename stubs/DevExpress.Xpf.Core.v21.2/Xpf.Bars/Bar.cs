// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a tool bar of a bar
// manager; it keeps its items.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    [ContentProperty(nameof(Items))]
    public class Bar : FrameworkContentElement
    {
        public Collection<BarItem> Items { get; } = new Collection<BarItem>();
    }
}
