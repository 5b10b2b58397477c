/*
 * Turns a bound collection of plain data objects into generated MenuItem controls and reports
 * which object was clicked. Assigning MenuItems runs the change callback, which wraps each object
 * as a MenuItem's DataContext, binds that item's Style to MenuItemStyle, subscribes to its Click
 * and replaces ItemsSource. A click then writes the item's data object into SelectedMenuItem.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Controls;

public class TreeViewContextMenu : ContextMenu
{
    /// <summary>
    /// Setting the same object again does not raise a change, so clicking one item twice in a row
    /// notifies listeners only once.
    /// </summary>
    public static readonly DependencyProperty SelectedMenuItemProperty =
            DependencyProperty.Register("SelectedMenuItem", typeof(object), typeof(TreeViewContextMenu));
    /// <summary>
    /// The menu is rebuilt only when the collection reference is replaced, because nothing listens
    /// for changes inside the collection.
    /// </summary>
    private static readonly DependencyProperty MenuItemsProperty =
            DependencyProperty.Register(
                    nameof(MenuItems), typeof(System.Collections.Generic.IEnumerable<object>), typeof(TreeViewContextMenu),
                    new PropertyMetadata(MenuItemsPropertyChanged));

    private static readonly DependencyProperty MenuItemStyleProperty =
            DependencyProperty.Register(
                    nameof(MenuItemStyle), typeof(Style), typeof(TreeViewContextMenu));

    /// <summary>
    /// Each generated item reads this through a one-way binding, so changing it later restyles the
    /// existing items without a rebuild.
    /// </summary>
    public Style MenuItemStyle
    {
        get => (Style) GetValue(MenuItemStyleProperty);
        set => SetValue(MenuItemStyleProperty, value);
    }

    public System.Collections.Generic.IEnumerable<object> MenuItems
    {
        get => (System.Collections.Generic.IEnumerable<object>) GetValue(MenuItemsProperty);
        set => SetValue(MenuItemsProperty, value);
    }

    public object SelectedMenuItem
    {
        get => GetValue(SelectedMenuItemProperty);
        set => SetValue(SelectedMenuItemProperty, value);
    }

    private static readonly DependencyProperty SelectedTreeViewItemProperty =
            DependencyProperty.Register(
                    nameof(SelectedTreeViewItem), typeof(TreeViewItemViewModel), typeof(TreeViewContextMenu));

    public TreeViewItemViewModel SelectedTreeViewItem
    {
        get => (TreeViewItemViewModel) GetValue(SelectedTreeViewItemProperty);
        set => SetValue(SelectedTreeViewItemProperty, value);
    }

    private static void MenuItemsPropertyChanged(object o, DependencyPropertyChangedEventArgs e)
    {
        var self = (TreeViewContextMenu) o;
        self.MenuItemsChanged(e);
    }

    public TreeViewContextMenu()
    {
        Name = "TreeViewContextMenu";
    }

    private void MenuItemsChanged(DependencyPropertyChangedEventArgs e)
    {
        // A null new value skips the rebuild, so the previous ItemsSource stays in place.
        if (e.NewValue is System.Collections.Generic.IEnumerable<object> items)
        {
            // The lazy query is copied into a list so ItemsSource holds these exact instances,
            // with their bindings and handlers attached.
            var menuItems = new System.Collections.Generic.List<MenuItem>();
            foreach (var menuItem in items.Select(item => new MenuItem {DataContext = item}))
            {
                menuItems.Add(menuItem);
                // The Source is needed because each item's DataContext is its data object, where a
                // plain path would look for MenuItemStyle.
                menuItem.SetBinding(StyleProperty, new System.Windows.Data.Binding(nameof(MenuItemStyle)) {Source = this, Mode = System.Windows.Data.BindingMode.OneWay});
                menuItem.Click += MenuItemClicked;
            }
            ItemsSource = menuItems;
        }
    }

    private void MenuItemClicked(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem menuItem)
        {
            // The DataContext is the original object from MenuItems.
            SelectedMenuItem = menuItem.DataContext;
        }
    }
}
