/*
 * Opens records linked to a control's field from its adorner, and decides whether a control can
 * really be seen inside nested layout groups and tabs. HandleAdorner takes the field name from the
 * control's binding path, builds a linked object from that field and raises the detail-view event
 * for Edit or Open, or shows a not-found message. The ShowData overloads lower the pending-load
 * counter and then forward to the main load. The visibility helpers climb the logical tree:
 * IsRealVisible combines the selected-tab check, the recursive IsInActiveTab climb and the check
 * for hidden groups above a grid.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Mvvm;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : IDatabaseObjectContainer
    {
        private cField FindFieldForControl(VelrinexControlField controlField)
        {
            // The field name is the part of the binding path before the first dot, so
            // "Customer.Value" gives "Customer"; a path without a dot has no field and yields
            // null.
            var index = controlField.VelrinexControlProperty.BindingPath.IndexOf(".", StringComparison.Ordinal);

            if (index < 0)
            {
                return null;
            }

            if (ConnectorDataTable.Fields == null)
            {
                return null;
            }

            return ConnectorDataTable.Fields[controlField.VelrinexControlProperty.BindingPath.Substring(0, index)];
        }
        public void HandleAdorner(VelrinexControlField controlField, string function, bool openInNewTab = false)
        {
            var field = FindFieldForControl(controlField);
            // Set only when Open raises the event, so an empty value falls through to the
            // not-found message.
            var handled = false;

            if (field == null)
            {
                VelrinexMessageBox.Show(VelrinexResources.NotFoundTxt, MessageBoxButton.OK,
                    MessageBoxImage.Information, null, true);
                return;
            }
            // The field's value goes into the linked object as text, or as an empty string when
            // the value is null.
            var textBoxText = string.Empty;

            if (field.Value != null)
            {
                textBoxText = field.Value.ToString();
            }

            var velrinexObject = new VelrinexObject(field.LinkDatabaseObject, field.LinkDatabaseObject, field.Name, null, true, textBoxText);

            // Function names are compared case-insensitively. Edit raises the event with true as
            // its second argument only if the connector's CanOpen allows the object; otherwise it
            // returns without a message.
            if (string.Equals(function, "VelrinexControlFunction.Edit", StringComparison.OrdinalIgnoreCase))
            {
                if (!ConnectorDataTable.Connector.CanOpen(velrinexObject.ObjectName))
                {
                    return;
                }

                detailViewHandler?.Invoke(this, new DetailViewEventArgs(velrinexObject, true, openInNewTab));
                return;
            }

            // Any function other than Edit or Open is ignored and shows no message.
            if (!string.Equals(function, "VelrinexControlFunction.Open", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            var value = field.Value;
            // A null value, or one whose text is empty, counts as not found and shows the message
            // instead of opening.
            if (value != null && value.ToString().Length > 0)
            {
                detailViewHandler?.Invoke(this, new DetailViewEventArgs(velrinexObject, false, openInNewTab));
                handled = true;
            }

            if (!handled)
            {
                VelrinexMessageBox.Show(VelrinexResources.NotFoundTxt, MessageBoxButton.OK,
                    MessageBoxImage.Information, null, true);
            }
        }
        public async Task ShowData()
        {
            await ShowData(false);
        }
        public async Task ShowDataAsync()
        {
            await ShowDataAsync(null, false);
        }
        public async Task ShowData(bool bWithChildDatabaseObjects, bool showAttachedObjects = true)
        {
            // The counter drops by one, or by two when child objects are loaded too.
            pendingLoadCount -= 1 + (bWithChildDatabaseObjects ? 1 : 0);

            // The third argument is true whenever showNotThisControl is set.
            await ShowData(ConnectorDataTable, bWithChildDatabaseObjects, showNotThisControl != null, showAttachedObjects);
        }
        #region HelperMethods
        /// <summary>
        /// The nearest logical ancestor of element of type T, looked for up to (not beyond) root;
        /// null when there is none.
        /// </summary>
        private static T FindParent<T>(DependencyObject root, DependencyObject element) where T : DependencyObject
        {
            // The search starts at the parent, so element itself is never returned; reaching root
            // stops it without testing root.
            DependencyObject parent = LogicalTreeHelper.GetParent(element);
            while (parent != null && parent != root)
            {
                if (parent is T found)
                    return found;
                parent = LogicalTreeHelper.GetParent(parent);
            }
            return null;
        }

        private LayoutGroup FindParentLayoutGroup(UIElement element)
        {
            var result = FindParent<LayoutGroup>(this, element);

            // This returns the parent of the nearest group, one level above it, and null when that
            // parent is not a LayoutGroup.
            return result?.Parent as LayoutGroup;
        }

        private LayoutGroup FindAncestorGroupWithView(UIElement element)
        {
            // result trails one level below parent, so the group directly under the first Tabs
            // ancestor is returned. If element's own parent is a Tabs group, element is returned
            // as a LayoutGroup. Without any Tabs ancestor the result is null.
            var parent = LogicalTreeHelper.GetParent(element) as LayoutGroup;
            var result = element as LayoutGroup;

            while (parent != null)
            {
                if (parent.View == LayoutGroupView.Tabs)
                {
                    return result;
                }

                result = parent;
                parent = result.Parent as LayoutGroup;
            }

            return null;
        }

        private bool IsInActiveTab(LayoutGroup layoutGroup)
        {
            // A group placed directly in the LayoutControl is top level and counts as active.
            if (layoutGroup.Parent is LayoutControl)
            {
                return true;
            }

            var parent = layoutGroup.Parent as LayoutGroup;
            if (parent == null)
            {
                return false;
            }

            if (parent.View == LayoutGroupView.Tabs)
            {
                var test = parent.Children.OfType<DXTabControl>().FirstOrDefault();
                if (test != null)
                {
                    // The tab index counts only visible group children. If the first group is
                    // hidden and layoutGroup is the second, the index is 0.
                    var index = parent.Children.OfType<LayoutGroup>().Where(x => x.Visibility == Visibility.Visible).ToList().IndexOf(layoutGroup);
                    if (test.SelectedIndex != index)
                    {
                        return false;
                    }
                }
            }

            // The recursion goes upward, so every enclosing tab group must also have the right tab
            // selected.
            return IsInActiveTab(parent);
        }

        private bool IsRealVisible(UIElement element)
        {
            bool result = true;

            // Elements that are not controls, and controls without a parent, count as visible.
            if (!(element is Control) || ((Control)element).Parent == null)
            {
                return true;
            }

            var parent = FindParentLayoutGroup(element);
            if (parent == null)
            {
                return true;
            }

            var child = FindParent<LayoutGroup>(this, element);
            try
            {
                // The selected tab of the outer group must be the group that holds element. If
                // reading it throws, the error is logged and the element is treated as visible.
                if (parent.SelectedTabChild != child)
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                this.LogError(e);
                result = true;
            }

            // Even when that tab matches, an inactive outer tab or a hidden group above a grid
            // makes element invisible.
            if (!IsInActiveTab(parent))
            {
                return false;
            }

            if (!IsInsideVisibleGrid(element))
            {
                return false;
            }

            return result;
        }
        #endregion

        private bool IsInsideVisibleGrid(UIElement element)
        {
            // Only VelrinexGrid elements are checked; every other element passes.
            VelrinexGrid velrinexGrid = element as VelrinexGrid;
            if (velrinexGrid == null)
            {
                return true;
            }

            var group = velrinexGrid.Parent as LayoutGroup;
            while (group != null)
            {
                // The walk up stops at the first parent that is not a LayoutGroup; any Hidden or
                // Collapsed group on the way hides the grid.
                if (group.Visibility != Visibility.Visible)
                {
                    return false;
                }

                group = group.Parent as LayoutGroup;
            }

            return true;
        }
    }

    /// <summary>
    /// Texts of the detail view's messages.
    /// </summary>
    internal static class VelrinexResources
    {
        /// <summary>
        /// The text is looked up by key on each access in the current UI culture, and is null if
        /// the key is missing.
        /// </summary>
        internal static string NotFoundTxt => Properties.Resources.ResourceManager.GetString("NotFoundTxt");
    }
}
