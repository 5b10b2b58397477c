/*
 * Adds named search groups and their items to a desktop menu, copies tool-button flags into the
 * desktop toolbar options, and sets the text and caret of the element found for a UI element. A
 * group's click and double-click go to this control's handlers, and items reach groups by name
 * through the control's Connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

using DevExpress.Xpf.Core;

using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        bool hideAddNewFlag = false;
        /// <summary>
        /// The setter stores the flag and pushes it to the toolbar options at once, so
        /// DesktopToolBar and its Options must exist before this is set.
        /// </summary>
        public bool HideToolButtonAddNew { get { return hideAddNewFlag; } set { hideAddNewFlag = value; DesktopToolBar.Options.HideToolButtonAddNew = value; } }

        bool _HideToolButtonEdit = false;
        public bool HideToolButtonEdit { get { return _HideToolButtonEdit; } set { _HideToolButtonEdit = value; DesktopToolBar.Options.HideToolButtonEdit = value; } }
        
        bool hideDeleteFlag = false;
        public bool HideToolButtonDelete { get { return hideDeleteFlag; } set { hideDeleteFlag = value; DesktopToolBar.Options.HideToolButtonDelete = value; } }

        public void AddSearchGroup(DesktopMenu desktopMenu, string name, string caption)
        {
            // A name already in the menu is ignored, so handlers are never attached twice to one
            // group.
            if (!desktopMenu.Contains(name))
            {
                DesktopGroup fg = new DesktopGroup(this, name, caption);
                desktopMenu.Add(fg);
                fg.Click += Menu_OnClick;
                fg.DoubleClick += OnDesktopMenuDoubleClick;
            }
        }

        [Obsolete]
        private void SetElementVisibility(UIElement a, string b)
        {
            // Text that is not blank collapses the element; null, empty or whitespace-only text
            // shows it.
            a.SetValue(UIElement.VisibilityProperty, !string.IsNullOrWhiteSpace(b) ? Visibility.Collapsed : Visibility.Visible);
        }

        private static cFieldNames BuildFieldNames(string a = null)
        {
            cFieldNames fieldNames = new cFieldNames();
            (fieldNames as List<string>).Add("code");
            (fieldNames as List<string>).Add("title");
            (fieldNames as List<string>).Add("sort");
            (fieldNames as List<string>).Add("image");
            (fieldNames as List<string>).Add("menupos");
            (fieldNames as List<string>).Add("menuactive");

            // A null or empty argument, or "view", adds a seventh field "name". Any other value,
            // such as "table", keeps the six fields above.
            if (string.IsNullOrEmpty(a) || a == "view")
                fieldNames.Add("name");

            return fieldNames;
        }

        public void AddSearchGroupItem(DesktopMenu desktopMenu, string groupName, object @object)
        {
            // Every group with a matching name gets the item. If no name matches, nothing is
            // added.
            foreach (var desktopGroup in desktopMenu.Groups.Where(p => p.Name == groupName))
                desktopGroup.Add(Connector, @object);
        }

        private void ResetElementState(UIElement a)
        {
            DesktopElement fe;

            // A null result means no element was found, and nothing changes.
            if ((fe = textboxIter(this, a)) != null)
            {
                fe.Text = string.Empty;
                fe.SelectionStart = 0;
                fe.SelectionLength = 0;
            }
        }

        private void ApplyElementState(UIElement a)
        {
            DesktopElement fe;

            if ((fe = textboxIter(this, a)) != null)
            {
                // Puts the caret after the last character with nothing selected.
                fe.SelectionStart = fe.Text.Length;
                fe.SelectionLength = 0;
            }
        }

        private void UpdateToolBarState()
        {
            // Copies the current navigation state. The toolbar shows new values only after this
            // runs again.
            DesktopToolBar.Options.CanGoBack = CanGoBack;
            DesktopToolBar.Options.CanGoForward = CanGoForward;
            DesktopToolBar.Options.CanClose = CanClose;
        }
    }
}
