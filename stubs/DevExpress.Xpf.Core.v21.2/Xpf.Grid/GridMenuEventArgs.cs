// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a context menu of the
// grid about to open; Customizations are the items added to it.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuType MenuType { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<DevExpress.Xpf.Bars.BarItem> Customizations { get; } = new System.Collections.ObjectModel.ObservableCollection<DevExpress.Xpf.Bars.BarItem>();

        public GridMenuInfo MenuInfo { get; set; }
    }
}
