/*
 * Decides whether a control may take keyboard focus during tab navigation, and moves focus into a
 * grid. CheckTabStop refuses a stop while the active field or grid is not in edit mode. It then
 * maps inner text boxes, selection boxes and grid controls to the control that wraps them, and
 * requires that wrapper to be really visible. SetFocusOnGrid picks the grid's first or last
 * focusable element, stepping through hidden nested grids, and focuses either that element or a
 * tab item. GetControlHierarchy builds the logical-tree path written into the log lines.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Types;
using DXTabControl = DevExpress.Xpf.Core.DXTabControl;
using UserControl = System.Windows.Controls.UserControl;

#pragma warning disable CS1591

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private bool CheckTabStop(UIElement testControl)
        {
            // Starts true, so when the active control is neither a field nor a grid, only the
            // visibility test below can refuse the stop.
            var isTrue = true;

            var field = ActiveControl as VelrinexControlField;
            if (field != null)
            {
                isTrue = field.IsEditMode;
                ClientLogExtensions.Log(this, String.Concat("ControlField.Focus ", GetControlHierarchy(ActiveControl), " IsEditMode is ", isTrue), null, nameof(CheckTabStop));
            }

            // Checked after the field, so if ActiveControl matched both casts, the grid's edit
            // state would override the field's.
            var grid = ActiveControl as VelrinexGrid;
            if (grid != null)
            {
                isTrue = grid.IsInEditMode;
                ClientLogExtensions.Log(this, String.Concat("Grid.Focus...A ", GetControlHierarchy(ActiveControl), " IsEditMode is ", isTrue), null, nameof(CheckTabStop));
            }

            var textbox = testControl as TextBox;
            // These recasts run in order, so they chain: a TextBox inside a VelrinexSelectionbox
            // that sits in a VelrinexControlField is judged as the control field.
            if (textbox != null && textbox.Parent != null && (textbox.Parent is VelrinexSelectionbox || textbox.Parent is VelrinexControlField))
            {
                ClientLogExtensions.Log(this, "EditBox recast", null, nameof(CheckTabStop));
                testControl = textbox.Parent as UIElement;
            }

            var box = testControl as VelrinexSelectionbox;
            if (box != null && box.Parent != null && box.Parent is VelrinexControlField)
            {
                ClientLogExtensions.Log(this, "Selectionbox recast", null, nameof(CheckTabStop));
                testControl = box.Parent as UIElement;
            }

            // A GridControl hosted directly in a VelrinexGrid is judged as that grid, so the
            // wrapper's visibility decides.
            var control = testControl as DevExpress.Xpf.Grid.GridControl;
            if (control != null && control.Parent != null && control.Parent is VelrinexGrid)
            {
                ClientLogExtensions.Log(this, "Grid.Focus...B", null, nameof(CheckTabStop));
                testControl = control.Parent as UIElement;
            }

            ClientLogExtensions.Log(this, String.Concat("CheckTabStop(", GetControlHierarchy(testControl), ")"), null, nameof(CheckTabStop));

            // Visibility is only tested while the stop is still allowed; an active control that is
            // not in edit mode returns false without this check.
            if (isTrue && !IsRealVisible(testControl))
            {
                isTrue = false;
                ClientLogExtensions.Log(this, String.Concat("Focus Failed !!! (", GetControlHierarchy(testControl), ")"), null, nameof(CheckTabStop));
            }

            return isTrue;
        }

        private void SetFocusOnGrid(FocusNavigationDirection direction, VelrinexGrid gridInFocus)
        {
            // The layout group of the grid that had focus is kept for comparison, because the loop
            // below may replace grid with a nested one.
            var parent = FindParentLayoutGroup(gridInFocus);
            var grid = gridInFocus;
            IFocusableElement element;

            // descend into nested grids that are not visible themselves
            while (true)
            {
                // Next enters the grid at its first focusable element, Previous at its last.
                element = direction == FocusNavigationDirection.Next ? grid.GetFirstFocusableElement() : grid.GetLastFocusableElement();

                if (element == null)
                {
                    ClientLogExtensions.Log(this, "No Element Found", null, nameof(SetFocusOnGrid));

                    // When the grid offers nothing focusable, focus goes to the first or last of
                    // this view's focusable controls, following the same direction.
                    if (direction == FocusNavigationDirection.Next)
                    {
                        var controls = GetFocusableControls();
                        if (controls != null)
                            controls.First().Focus();
                    }
                    else
                    {
                        var controls = GetFocusableControls();
                        if (controls != null)
                            controls.Last().Focus();
                    }
                    return;
                }

                ClientLogExtensions.Log(this, String.Concat("Element found: ", GetControlHierarchy(element)), null, nameof(SetFocusOnGrid));

                var innerGrid = element as VelrinexGrid;
                // The loop stops on any element that is not a grid, or on a grid that is visible;
                // a hidden inner grid becomes the grid searched on the next pass.
                if (innerGrid == null || IsRealVisible(innerGrid))
                    break;

                ClientLogExtensions.Log(this, "Inner grid not visible", null, nameof(SetFocusOnGrid));
                grid = element as VelrinexGrid;
            }

            DXTabItem tabItem = null;

            // Moving forward, the tab is switched only for a visible element whose group differs
            // from the starting group and does not contain it.
            if (direction == FocusNavigationDirection.Next && IsRealVisible(element as UIElement))
            {
                var elementGroup = FindParentLayoutGroup(element as UIElement);
                if (elementGroup != parent && elementGroup != null && !elementGroup.IsAncestorOf(parent))
                {
                    ClientLogExtensions.Log(this, String.Concat("Switching to tab of (", GetControlHierarchy(element), ")"), null, nameof(SetFocusOnGrid));
                    tabItem = GetParentTabItem(element as UIElement);
                }
            }

            // Moving back, any group difference switches to the tab holding the starting grid, not
            // the tab holding the element.
            if (direction == FocusNavigationDirection.Previous)
            {
                var elementGroup = FindParentLayoutGroup(element as UIElement);
                if (elementGroup != parent)
                {
                    ClientLogExtensions.Log(this, String.Concat("Switching to tab of grid for (", GetControlHierarchy(element), ")"), null, nameof(SetFocusOnGrid));
                    tabItem = GetParentTabItem(gridInFocus);
                }
            }

            // A found tab item takes focus instead of the element, and the method returns without
            // focusing the element.
            if (tabItem != null)
            {
                ClientLogExtensions.Log(this, String.Concat("Focus tab: ", GetControlHierarchy(tabItem)), null, nameof(SetFocusOnGrid));
                tabItem.Focus();
                return;
            }

            ClientLogExtensions.Log(this, "Focus element", null, nameof(SetFocusOnGrid));
            element.Focus();
        }

        /// <summary>
        /// The element's place in the logical tree for the log: the types (and names) of its
        /// ancestors down to the element, joined with '/'.
        /// </summary>
        private static string GetControlHierarchy(object element)
        {
            // Names are inserted at the front, so the path reads from the root down: a TextBox
            // named "Name" inside a Grid ends in "Grid/TextBox(Name)".
            var parts = new System.Collections.Generic.List<string>();
            // Anything that is not a DependencyObject leaves current null and yields an empty
            // string.
            DependencyObject current = element as DependencyObject;
            while (current != null)
            {
                string name = (current as FrameworkElement)?.Name;
                parts.Insert(0, string.IsNullOrEmpty(name) ? current.GetType().Name : current.GetType().Name + "(" + name + ")");
                // Walks the logical tree, not the visual tree, until a node has no logical parent.
                current = LogicalTreeHelper.GetParent(current);
            }
            return string.Join("/", parts);
        }
    }
}
