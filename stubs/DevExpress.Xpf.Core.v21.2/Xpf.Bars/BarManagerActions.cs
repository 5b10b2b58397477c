// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the actions that
// customize a menu (remove an item by name, set a property of an item, insert an item link at a
// position) and the list that keeps them. The callers only build such lists; nothing here changes
// a menu.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class BarManagerActionCollection : ObservableCollection<IBarManagerControllerAction>
    {
    }

    /// <summary>Removes the menu item with the given name.</summary>
    public class RemoveAction : IBarManagerControllerAction
    {
        public string ItemName { get; set; }
    }

    /// <summary>Sets a property of the menu item with the given name to a value.</summary>
    public class UpdateBarItemAction : IBarManagerControllerAction
    {
        public string ElementName { get; set; }

        public DependencyProperty Property { get; set; }

        public object Value { get; set; }
    }

    /// <summary>Inserts an item link at the given position of a menu.</summary>
    public class InsertBarItemLinkAction : IBarManagerControllerAction
    {
        public BarItemLinkBase ItemLink { get; set; }

        public int ItemLinkIndex { get; set; }
    }

    /// <summary>A link that places an item (or a separator) in a menu.</summary>
    public class BarItemLinkBase : FrameworkContentElement
    {
    }

    /// <summary>A separator line in a menu.</summary>
    public class BarItemLinkSeparator : BarItemLinkBase
    {
    }
}
