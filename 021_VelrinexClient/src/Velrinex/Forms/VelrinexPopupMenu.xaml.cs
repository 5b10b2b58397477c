/*
 * Implements a popup menu built on a ListBox. Callers register groups with AddGroup, add entries
 * with Additem, then call Show, which binds a grouped view of the entries, opens the popup and
 * selects the first entry. Each entry gets a one-character accelerator when it is added, and the
 * shared _groupFilter list keeps these characters distinct. Enter or a double-click raises
 * DoMethod for the selected entry, Delete raises DoDelete, and Escape closes the menu. Hide
 * returns focus to the element given to Show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Forms
{
    public class VelrinexPopupMenu : Popup
    {
        /// <summary>
        /// Entries in the order they were added. Show builds its view over this list, and CleanUp
        /// empties it without releasing the accelerator characters held in _groupFilter.
        /// </summary>
        private readonly List<VelrinexPopupMenuItem> _Items = new List<VelrinexPopupMenuItem>();
        private readonly ListBox          _menuList = new ListBox();
        /// <summary>
        /// Uppercase characters already taken as accelerators. GetSelectedByNumber checks this list
        /// and adds to it.
        /// </summary>
        private readonly List<string>     _groupFilter = new List<string>();
        /// <summary>
        /// Set by a left button press on an entry. While it is set, the next double-click only
        /// clears it and returns without running anything.
        /// </summary>
        private          bool             _allowHide = false;
        /// <summary>
        /// Element that Hide focuses again. Show stores it, and it may be null.
        /// </summary>
        private          UIElement        _focusElement = null; 
        private readonly List<VelrinexPopupMenuGroup>            _groups = new List<VelrinexPopupMenuGroup>();

        public List<VelrinexPopupMenuGroup> Groups
        {
            get
            {
                return _groups;
            }
        }

        /// <summary>
        /// Write-only. Each assignment appends another GroupStyle whose header template is looked
        /// up by resource key, and "100%" maps to DefaultGroupHeaderTemplate. If the resource
        /// exists but is not a DataTemplate, the cast throws.
        /// </summary>
        public string GroupStyleName
        {
            set
            {
                GroupStyle gs;
                string name = value;

                if (name == "100%")
                {
                    name = "DefaultGroupHeaderTemplate";
                }

                gs = new GroupStyle();
                gs.HeaderTemplate = (DataTemplate)Application.Current.Resources[name];

                _menuList.GroupStyle.Add(gs);
            }
        }

        public VelrinexPopupMenu()
        {
            // Only the key handler is wired here. Show attaches the mouse handlers to each item
            // container.
            _menuList.KeyDown += new KeyEventHandler(MenuListKeyDown);
        }

        public event DoMethodEventHandler DoMethod;
        public event DoDeleteEventHandler DoDelete;

        /// <summary>
        /// Turns a Key name into an accelerator lookup. Key.A gives "A", which matches. A
        /// two-character name starting with "!" is cut to its second character, and any other name
        /// longer than one character is ignored.
        /// </summary>
        private void HandleKeyDown(string keyText, KeyEventArgs e)
        {
            int t = 0;

            keyText = keyText.ToUpper();

            if (keyText.Length == 2)
            {
                if (keyText.Substring(0, 1) == "!")
                    keyText = keyText.Substring(1, 1);
            }

            if (keyText.Length != 1) return;

            // t follows the position in _menuList.Items, so SelectedIndex and ContainerFromIndex
            // both land on the first entry whose accelerator matches.
            foreach (var rb in _menuList.Items.OfType<VelrinexPopupMenuItem>().Select(i => i))
            {
                if (rb.RealHeader == keyText)
                {
                    _menuList.SelectedIndex = t;

                    ListBoxItem item = _menuList.ItemContainerGenerator.ContainerFromIndex(t) as ListBoxItem;

                    if (item != null)
                    {
                        item.Focus();
                    }

                    e.Handled = true;

                    return;
                }
                t++;
            }
        }

        public void CleanUp()
        {
            _Items.Clear();
        }

        /// <summary>
        /// Reads the delegate once, so the null check and the call use the same value. It sends the
        /// selected entry's Header and Tag, and raises nothing when no entry is selected.
        /// </summary>
        private void Object_DoMethod()
        {
            DoMethodEventHandler dme = DoMethod;

            if (dme == null) return;

            if (_menuList.SelectedItem is VelrinexPopupMenuItem item)
            {
                var ea = new PopupMenuDoMethodEventArgs
                        {
                            MethodHeader = item.Header,
                            MethodTag = item.Tag
                        };

                dme(this, ea);
            }
        }

        void e_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_allowHide)
            {
                _allowHide = false;

                return;
            }

            if (e.Handled) return;

            // A double-click runs the entry; clicks beyond the second of a sequence are ignored
            // after the menu is hidden.
            if (e.ClickCount > 2) return;

            e.Handled = true;

            Object_DoMethod();

            Hide();
        }

        /// <summary>
        /// Like Object_DoMethod, but it also sends the entry's Name, and the menu stays open
        /// afterwards.
        /// </summary>
        private void Object_Delete()
        {
            DoDeleteEventHandler dme = DoDelete;

            if (dme == null) return;

            if (_menuList.SelectedItem is VelrinexPopupMenuItem item)
            {
                var ea = new PopupMenuDoMethodEventArgs
                        {
                            MethodHeader = item.Header,
                            MethodTag = item.Tag,
                            MethodName = item.Name
                        };

                dme(this, ea);
            }
        }

        private void MenuListKeyDown(object sender, KeyEventArgs e)
        {
            Key key;

            // Keys pressed with any modifier held fall through to the ListBox, so Shift+letter
            // never fires an accelerator.
            if (Keyboard.Modifiers != ModifierKeys.None) return;

            key = e.Key;

            switch (key)
            {
                case Key.Down:
                    // On any entry but the last, Handled stays false and the ListBox moves the
                    // selection itself. On the last entry the selection wraps: with 3 entries,
                    // index 2 goes to 0.
                    if (_menuList.SelectedIndex != _menuList.Items.Count - 1)
                        e.Handled = false;
                    else
                    {
                        _menuList.SelectedIndex = 0;

                        if (_menuList.ItemContainerGenerator.ContainerFromIndex(_menuList.SelectedIndex) is ListBoxItem firstItem)
                            firstItem.Focus();

                        e.Handled = true;
                    }

                    break;
                case Key.Up:
                    // Wraps from the first entry to the last. When nothing is selected (index -1),
                    // the ListBox handles the key as usual.
                    if (_menuList.SelectedIndex == 0)
                    {
                        _menuList.SelectedIndex = _menuList.Items.Count - 1;

                        if (_menuList.ItemContainerGenerator.ContainerFromIndex(_menuList.SelectedIndex) is ListBoxItem lastItem)
                            lastItem.Focus();

                        e.Handled = true;
                    }
                    else
                        e.Handled = false;
                    break;
                case Key.Delete:
                    Object_Delete();

                    e.Handled = true;

                    break;
                case Key.Enter:
                    // Hide runs before DoMethod here, so handlers already see focus back on the
                    // caller's element. A double-click runs DoMethod first and hides afterwards.
                    Hide();

                    Object_DoMethod();

                    e.Handled = true;

                    break;
                case Key.Escape:

                    Hide();

                    e.Handled = true;
                    break;
                default:

                    // Every other key is tried as an accelerator.
                    HandleKeyDown(e.Key.ToString(), e);

                    break;
            }
        }

        public VelrinexPopupMenuGroup GetGroup(string name)
        {
            // Returns the first group with the given name, or null.
            return _groups.OfType<VelrinexPopupMenuGroup>().Where(epmg => epmg.Name == name).Select(epmg => epmg).FirstOrDefault();
        }

        public void AddGroup(string name, string header)
        {
            // A name that is already registered is ignored, and the first header for it is kept.
            if (_groups.OfType<VelrinexPopupMenuGroup>().Select(epmg => epmg).Any(epmg => epmg.Name == name)) return;

            _groups.Add(new VelrinexPopupMenuGroup { Name = name, Header = header });
        }

        private bool GetItemMarkedWithout(string name)
        {
            return _groupFilter.Any(t => t == name);
        }

        /// <summary>
        /// Picks the first character of the header, uppercased, that is not "!", "1", a space or
        /// already taken, then reserves it. Adding "Open" and then "Options" gives "O" and "P".
        /// When no character is left, the appended "!1" is skipped as well and the result is empty.
        /// </summary>
        private string GetSelectedByNumber(string name)
        {
            name = string.Concat(name, "!1");

            for (int i = 0; i < name.Length; i++)
            {
                string s = name.Substring(i, 1).ToUpper();

                if (s == "!") continue;
                if (s == "1") continue;
                if (s == " ") continue;

                if (GetItemMarkedWithout(s)) continue;

                if (s.Length <= 0) return string.Empty;

                _groupFilter.Add(s);

                return s;
            }

            return string.Empty;
        }

        public void Additem(VelrinexPopupMenuGroup group, string name, string header, object tag)
        {
            // The accelerator is fixed when the entry is added, not when the menu is shown.
            _Items.Add(new VelrinexPopupMenuItem { Group = group, Name = name, Header = header, RealHeader = GetSelectedByNumber(header), Tag = tag });
        }

        public void Show(UIElement focusElement, UIElement placementtarget, System.Windows.Controls.Primitives.PlacementMode placementmode)
        {
            _focusElement = focusElement;

            // The group description is rebuilt on every call and pre-creates one group per
            // registered group, in the order of _groups.
            PropertyGroupDescription groupDescription = new PropertyGroupDescription("Group");

            foreach (VelrinexPopupMenuGroup epmg in _groups)
            {
                groupDescription.GroupNames.Add(epmg);
            }

            ICollectionView dataView = new ListCollectionView(_Items);

            if (dataView.GroupDescriptions is not null)
                dataView.GroupDescriptions.Add(groupDescription);

            _menuList.ItemsSource = dataView;
            _menuList.Style = (Style)Application.Current.Resources["GroupStyle_VelrinexPopupMenu"];

            PlacementTarget = placementtarget;
            Placement = placementmode;

            Child = _menuList;

            _menuList.BorderThickness = new Thickness(0);
            _menuList.Background = Brushes.Transparent;

            // StaysOpen is set to false after opening, so a click outside the popup closes it.
            IsOpen = true;
            StaysOpen = false;

            _menuList.Focus();

            if (_menuList.Items.Count > 0)
            {
                _menuList.SelectedIndex = 0;

                // The container may not be generated yet. In that case the selection is still set,
                // but focus stays on the ListBox.
                if (_menuList.ItemContainerGenerator.ContainerFromIndex(0) is ListBoxItem firstItem)
                    firstItem.Focus();
            }

            // Entries whose container does not exist yet get a null here and get no mouse
            // handlers.
            foreach (var item in _menuList.Items.Cast<object>().Select(GetItemByIndex))
            {
                if (item == null) continue;

                item.MouseLeftButtonDown += item_MouseLeftButtonDown;
                item.MouseDoubleClick += e_MouseDoubleClick;
            }
        }

        void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _allowHide = true;
        }

        /// <summary>
        /// Closes the popup before moving focus back, and does nothing more when no focus element
        /// was given.
        /// </summary>
        public void Hide()
        {
            IsOpen = false;

            UIElement el = _focusElement;
            if (el == null) return;

            el.Focus();
        }

        /// <summary>
        /// Despite its name, this maps a data item to its generated ListBoxItem, or null when there
        /// is none.
        /// </summary>
        ListBoxItem GetItemByIndex(object item)
        {
            return _menuList.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
        }
    }
}
