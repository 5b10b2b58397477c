// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a context menu of the
// grid about to open; Customizations are the items and actions added to it, Items the items it holds.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType MenuType { get; set; }

        public DevExpress.Xpf.Bars.BarManagerActionCollection Customizations { get; } = new DevExpress.Xpf.Bars.BarManagerActionCollection();

        /// <summary>The items the menu holds (its own and the added ones).</summary>
        public System.Collections.Generic.IList<DevExpress.Xpf.Bars.BarItem> Items { get; } = new System.Collections.Generic.List<DevExpress.Xpf.Bars.BarItem>();

        public GridMenuInfo MenuInfo { get; set; }
    }
}
