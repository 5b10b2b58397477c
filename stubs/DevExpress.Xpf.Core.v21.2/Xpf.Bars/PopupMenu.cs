// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a context menu of bar
// items, taken as a WPF context menu.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Bars
{
    public class PopupMenu : ContextMenu
    {
        /// <summary>The bar items of the menu (kept; the stand-in draws none of them).</summary>
        public Collection<BarItem> ItemLinks { get; } = new Collection<BarItem>();

        /// <summary>Opens the menu at the given offset from the placement target's top-left corner.</summary>
        public void ShowContextMenu(UIElement placementTarget, Point offset)
        {
            PlacementTarget = placementTarget;
            Placement = PlacementMode.Relative;
            HorizontalOffset = offset.X;
            VerticalOffset = offset.Y;
            IsOpen = true;
        }
    }
}
