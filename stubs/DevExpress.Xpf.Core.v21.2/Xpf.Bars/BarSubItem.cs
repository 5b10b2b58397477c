// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a menu item that opens
// a sub-menu of further items.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    [ContentProperty(nameof(Items))]
    public class BarSubItem : BarItem
    {
        public Collection<BarItem> Items { get; } = new Collection<BarItem>();
    }
}
