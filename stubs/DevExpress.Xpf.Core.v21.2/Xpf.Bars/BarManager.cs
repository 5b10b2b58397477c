// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the host of the bars
// and menus of a view; it shows its content and keeps its bars.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    public class BarManager : ContentControl
    {
        public Collection<Bar> Bars { get; } = new Collection<Bar>();
    }
}
