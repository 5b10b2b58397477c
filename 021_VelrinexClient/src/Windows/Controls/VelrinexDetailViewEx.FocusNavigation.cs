/*
 * Handles focus movement and element discovery for the detail view's DevExpress layout. The public
 * FocusNextControl and FocusPreviousControl calls go through MoveFocusInDirection, which follows
 * the active control's own next and previous links and falls back to WPF traversal only when
 * forced. Recursive walks from layoutControl build flat, pre-order lists of groups and ordinary
 * controls. Collecting elements also names and restyles unnamed group boxes, so a walk can change
 * the layout and its name registrations. IsGridOnTheLastTabOrNoTab looks for a tab control in a
 * grid's enclosing group to see whether its last tab is selected.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Types;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        /// <summary>
        /// A grid with no enclosing LayoutGroup yields true. A group that has no DXTabControl among
        /// its children yields false.
        /// </summary>
        private bool IsGridOnTheLastTabOrNoTab(VelrinexGrid grid)
        {
            try
            {
                if (ContainsElement(grid))
                {
                    DXTabControl tabControl = null;
                    // Only the first DXTabControl among the enclosing group's direct children is
                    // inspected; tab controls nested deeper are not searched.
                    foreach (var item in FindParent<LayoutGroup>(this, grid).Children)
                    {
                        tabControl = item as DXTabControl;
                        if (tabControl != null)
                            break;
                    }
                    // With three tabs and SelectedIndex 2 the check is 2 == 3 - 1, so it returns
                    // true. An empty tab control with no selection gives -1 == -1, which is also
                    // true.
                    if (tabControl != null)
                        return tabControl.SelectedIndex == (tabControl.Items.Count) - 1;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception during the lookup is logged under this method's name, and the
                // result falls back to false.
                ClientLogExtensions.LogError(this, ex, $"Error on {System.Reflection.MethodInfo.GetCurrentMethod().Name}");
            }
            return false;

        }

        private bool ContainsElement(UIElement element)
        {
            return FindParent<LayoutGroup>(this, element) != null;
        }

        /// <summary>
        /// Moves focus from the active control to the next or previous tab stop of the view's focus
        /// chain (the NextControl/PreviousControl links of the focusable elements, which skip
        /// elements without TabStop). When the chain has no further element, force hands the move
        /// to WPF's own keyboard traversal from the focused element; without it focus stays.
        /// </summary>
        private void MoveFocusInDirection(FocusNavigationDirection direction, bool force)
        {
            IFocusableElement? target = null;
            // When the active control does not implement IFocusableElement, target stays null and
            // only the forced WPF traversal can move focus.
            if (ActiveControl is IFocusableElement current)
                target = direction == FocusNavigationDirection.Previous ? current.PreviousControl : current.NextControl;

            if (target != null)
            {
                target.Focus();
                return;
            }

            // If the focused element is not a UIElement, for example a ContentElement, focus stays
            // unchanged even when forced.
            if (force && Keyboard.FocusedElement is UIElement focused)
                focused.MoveFocus(new TraversalRequest(direction));
        }

        private void MoveFocusNext(bool force = false)
        {
            MoveFocusInDirection(FocusNavigationDirection.Next, force);
        }

        /// <summary>
        /// Backward moves never force, so at the start of the chain focus stays where it is.
        /// </summary>
        private void MoveFocusPrevious()
        {
            MoveFocusInDirection(FocusNavigationDirection.Previous, false);
        }

        public void FocusNextControl()
        {
            MoveFocusNext(false);
        }

        public void FocusNextControl(bool force)
        {
            MoveFocusNext(force);
        }

        public void FocusPreviousControl()
        {
            MoveFocusPrevious();
        }

        /// <summary>
        /// Gives the same list as CollectElements(false), returned as an enumerable.
        /// </summary>
        private IEnumerable<UIElement> GetAllElements()
        {
            List<UIElement> list = new List<UIElement>();
            CollectChildElements(layoutControl, ref list);
            return list;
        }

        /// <summary>
        /// With includeControlFields false, VelrinexControlField children are left out of the list.
        /// </summary>
        private List<UIElement> CollectElements(bool includeControlFields)
        {
            List<UIElement> list = new List<UIElement>();

            CollectElementsRecursive(layoutControl, ref list, includeControlFields);
            return list;

        }

        private void CollectChildElements(UIElement frameworkElement, ref List<UIElement> list)
        {
            CollectElementsRecursive(frameworkElement, ref list, false);

        }

        /// <summary>
        /// Each named group is added before its contents. A LayoutControl, the root included, is
        /// walked but never added itself.
        /// </summary>
        private void CollectElementsRecursive(UIElement frameworkElement, ref List<UIElement> list, bool includeControlFields)
        {
            UIElementCollection children;
            LayoutControl control = frameworkElement as LayoutControl;
            if (control != null)
                children = control.Children;
            else
            {
                LayoutGroup layoutGroup = frameworkElement as LayoutGroup;
                // Elements that are neither a LayoutControl nor a LayoutGroup add nothing and are
                // not descended into.
                if (layoutGroup == null)
                    return;

                // An unnamed group-box group is restyled, set to vertical with automatic scroll
                // bars and given a generated name, so it passes the next check and is listed.
                if (layoutGroup.Name == string.Empty && layoutGroup.View == LayoutGroupView.GroupBox)
                {
                    layoutGroup.GroupBoxStyle = FindResource("") as Style;
                    layoutGroup.ScrollBars = DevExpress.Xpf.Core.ScrollBars.Auto;
                    layoutGroup.Orientation = System.Windows.Controls.Orientation.Vertical;
                    AssignGroupName(layoutGroup.Name, layoutGroup);
                }
                // Unnamed groups in other views are left out, but their children are still
                // collected.
                if (layoutGroup.Name != string.Empty)
                    list.Add(layoutGroup);
                children = layoutGroup.Children;
            }

            foreach (UIElement child in children)
            {
                // Nested groups are walked recursively. A DXTabControl is skipped along with
                // everything on its tabs.
                if (child is LayoutGroup)
                    CollectElementsRecursive(child as LayoutGroup, ref list, includeControlFields);
                else if (child is DXTabControl)
                {
                }
                else if (child.GetType().Name != "")
                {
                    // Layout chrome and field wrappers are kept out of the ordinary list;
                    // VelrinexControlField instances can only come back through the check below.
                    if (!(child is VelrinexControlField)
                        && !(child is System.Windows.Controls.Primitives.ScrollBar)
                        && !(child is CornerBox)
                        && !(child is DevExpress.Xpf.LayoutControl.GroupBox)
                        && !(child is LayoutControlCustomizationCover)
                        && !(child is System.Windows.Controls.Canvas))
                        list.Add(child);
                }

                // Field wrappers are added only on request, in sibling order, and their contents
                // are not descended into.
                if (includeControlFields && child is VelrinexControlField)
                    list.Add(child);
            }

        }

        /// <summary>
        /// Names a group of the layout (a new free name "LayoutGroup1", "LayoutGroup2" ... when it
        /// has none) and registers it under that name.
        /// </summary>
        private void AssignGroupName(string name, LayoutGroup group)
        {
            if (string.IsNullOrEmpty(name))
                name = GetNewControlName(nameof(LayoutGroup));
            group.Name = name;
            // The group is registered only when layoutControl.FindName does not already resolve
            // the name, so an existing registration under that name stays in place.
            if (layoutControl.FindName(name) == null)
                RegisterName(name, group);
        }

        private IEnumerable<LayoutGroup> GetLayoutGroups()
        {
            List<LayoutGroup> list = new List<LayoutGroup>();
            // layoutControl serves as the root group; only the groups beneath it are listed.
            GetLayoutGroups(layoutControl, ref list);
            return list;
        }

        /// <summary>
        /// Adds the groups under the given group to the list, depth first, each group before the
        /// groups inside it.
        /// </summary>
        private void GetLayoutGroups(LayoutGroup group, ref List<LayoutGroup> list)
        {
            // Unlike the element walk, this lists unnamed groups too and renames nothing. Groups
            // on a DXTabControl are not reached, because only LayoutGroup children are followed.
            foreach (UIElement child in group.Children)
            {
                if (child is LayoutGroup childGroup)
                {
                    list.Add(childGroup);
                    GetLayoutGroups(childGroup, ref list);
                }
            }
        }
    }
}
