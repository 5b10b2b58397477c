/*
 * Wraps a WPF ContextMenu that shows VelrinexMenuItem entries grouped under VelrinexMenuGroup
 * headers. Callers register groups with AddGroup and items with Additem, then call Show, which
 * builds a grouped view over the collected items and opens the menu. Clicks on every item are
 * forwarded through the single MenuItemClick event.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Velrinex.Forms
{
    public class VelrinexContextMenu
    {
        private readonly ArrayList MenuItems;

        private readonly ContextMenu Menu;

        /// <summary>
        /// Keeps groups in the order AddGroup received them, and Show uses this order for the group
        /// sequence.
        /// </summary>
        private readonly ArrayList groups;
        public ArrayList Groups => this.groups;

        public event RoutedEventHandler MenuItemClick;

        public string GroupStyleName
        {
            // Each assignment appends another GroupStyle instead of replacing one. The looked-up
            // resource must be a DataTemplate, or the cast throws InvalidCastException.
            set
            {
                this.Menu.GroupStyle.Add(new GroupStyle { HeaderTemplate = (DataTemplate)VelrinexMandantFactory.GetMainContentFactory().FindResourceByID(value) });
            }
        }

        public double Width
        {
            set
            {
                this.Menu.Width = value;
            }
        }

        public VelrinexContextMenu()
        {
            MenuItems = new ArrayList();
            Menu = new ContextMenu();
            groups = new ArrayList();
        }

        /// <summary>
        /// Names are not checked, so calling this twice with the same name adds two entries.
        /// </summary>
        public void AddGroup(string name, string header)
        {
            var array = Groups;
            var group = new VelrinexMenuGroup();
            group.Name = name;
            group.Header = header;
            array.Add(group);
        }

        /// <summary>
        /// The item keeps the passed group object as is, without looking it up in Groups. Show
        /// groups by that object's Name, so the item joins whichever group was seeded with that
        /// name.
        /// </summary>
        public void Additem(VelrinexMenuGroup group, string name, string header, string stylename)
        {
            var item = new VelrinexMenuItem();
            item.Group = group;
            item.Name = name;
            item.Header = header;
            item.StyleName = stylename;
            // The sender passed on to MenuItemClick is the clicked VelrinexMenuItem, so callers
            // can read its Name.
            item.Click += new RoutedEventHandler(OnMenuItemClick);
            MenuItems.Add(item);
        }

        private void OnMenuItemClick(object o, RoutedEventArgs e)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate, even if a subscriber detaches in between.
            RoutedEventHandler menuItemClick = MenuItemClick;
            if (menuItemClick != null)
            {
                menuItemClick(o, e);
            }
        }

        public void Show()
        {
            // A new view is built over MenuItems on every Show, so items added after the menu
            // opens appear at the next Show.
            ListCollectionView listCollectionView = new ListCollectionView(MenuItems);
            ObservableCollection<GroupDescription> observableCollection = listCollectionView.GroupDescriptions;
            if (observableCollection != null)
            {
                // Items are grouped by the Name of their VelrinexMenuGroup; seeding GroupNames in
                // list order makes groups appear in AddGroup order, and groups without items still
                // show.
                PropertyGroupDescription item = new PropertyGroupDescription("Group.Name");
                // Groups is an untyped ArrayList; any entry that is not a VelrinexMenuGroup throws
                // InvalidCastException here.
                foreach (VelrinexMenuGroup group in Groups)
                {
                    item.GroupNames.Add(group.Name);
                }
                observableCollection.Add(item);
            }
            Menu.ItemsSource = listCollectionView;
            Menu.IsOpen = true;
        }

        public void Hide()
        {
            this.Menu.IsOpen = false;
        }

        public void Focus()
        {
            this.Menu.Focus();
        }
    }
}
