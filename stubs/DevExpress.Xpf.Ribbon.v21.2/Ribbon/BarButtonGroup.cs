// Stand-in for the WPF control suite's ribbon (see DevExpress.Xpf.Ribbon.v21.2.csproj): a row of
// bar items shown together in a ribbon group.
using System.Collections.ObjectModel;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    [ContentProperty(nameof(Items))]
    public class BarButtonGroup : BarItem
    {
        public Collection<BarItem> Items { get; } = new Collection<BarItem>();
    }
}
