/*
 * Implements keyboard movement of a single selection across the desktop menu's groups and their
 * items. The three events store their handlers in private delegate fields. MoveUp and MoveRight
 * work on the selectedItem field, SelectedItem, SelectedGroup and the visible entries of Groups.
 * The page moves repeat the single-step moves until the selection changes group or stops moving,
 * then refresh the layout of groupScroller and scroll the group into view.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
        /// <summary>
        /// Adding or removing a handler on any of these three events changes only the matching
        /// private field (clickHandler, doubleClickHandler or selectedItemChangedHandler).
        /// </summary>
        public event DesktopMenuClickEventHandler DesktopMenuLastItemClick
        {
            add { this.clickHandler += value; }
            remove { this.clickHandler -= value; }
        }

        public event DesktopMenuDoubleClickEventHandler DesktopMenuLastItemDoubleClick
        {
            add { this.doubleClickHandler += value; }
            remove { this.doubleClickHandler -= value; }
        }

        public event EventHandler SelectedItemChanged
        {
            add { this.selectedItemChangedHandler += value; }
            remove { this.selectedItemChangedHandler -= value; }
        }

        public void MovePageDown(bool extendSelection)
        {
            // With no selected group there is nothing to page through, so one plain step down is
            // taken instead.
            if (this.SelectedGroup is null)
            {
                this.MoveDown(extendSelection);
                return;
            }

            var items = this.groupPanel.Children;
            // When the last child of groupPanel is already selected, there is no later group to
            // page to. A last child that is not a DesktopGroup gives null, which never equals the
            // selected group.
            if (this.SelectedGroup == items[items.Count - 1] as DesktopGroup)
                return;

            var selectedGroup = this.SelectedGroup;
            DesktopGroupItem item;

            // Single steps repeat until the selection lands in another group or MoveDown leaves
            // the item unchanged, so the loop also ends at the very last item.
            do
            {
                item = this.selectedItem;
                this.MoveDown(extendSelection);
            }
            while (selectedGroup == this.SelectedGroup && item != this.selectedItem);

            // UpdateLayout runs first so that BringIntoView uses the positions of the new
            // selection.
            this.groupScroller.UpdateLayout();
            this.SelectedGroup.BringIntoView();
        }

        public void MovePageUp(bool extendSelection)
        {
            if (this.SelectedGroup is null)
            {
                this.MoveUp(extendSelection);
                return;
            }

            DesktopGroup selectedGroup = this.SelectedGroup;
            DesktopGroupItem item;

            // The loop uses the same stop rule as in MovePageDown: a change of group, or a step
            // that does not move the selection.
            do
            {
                item = this.selectedItem;
                this.MoveUp(extendSelection);
            }
            while (selectedGroup == this.SelectedGroup && item != this.selectedItem);

            if (this.SelectedGroup is null)
                return;

            // Stepping up continues until the group's first child is selected, so a page up ends
            // at the top of a group.
            while (this.selectedItem != this.SelectedGroup.Children[0] as DesktopGroupItem)
            {
                this.MoveUp(extendSelection);
            }

            this.groupScroller.UpdateLayout();
            this.SelectedGroup.BringIntoView();
        }

        // Move the selection right
        public void MoveRight(bool extendSelection)
        {
            if (this.selectedItem is null)
                return;

            // The scan runs from the end of Groups to find the index of the selected group among
            // the visible groups. It leaves -1 when no visible group matches.
            var currentIndex = this.Groups.Count - 1;
            while (currentIndex >= 0
                && (this.Groups[currentIndex].Visibility != System.Windows.Visibility.Visible || this.Groups[currentIndex] != this.SelectedGroup))
            {
                currentIndex--;
            }

            // Nothing happens if no visible group is selected or if the selected group is the last
            // one.
            if (currentIndex < 0 || currentIndex >= this.Groups.Count - 1)
                return;

            for (var i = currentIndex + 1; i < this.Groups.Count; i++)
            {
                if (this.Groups[i].Visibility != System.Windows.Visibility.Visible)
                    continue;

                // The row comes from GetIndexItem on the old group and is read before the loop
                // below changes SelectedGroup.
                var row = this.SelectedGroup.GetIndexItem(this.selectedItem);

                // The first step passes null so the target group returns its first item. Each
                // later step moves down from there, up to the row but never past ItemCount. For
                // example, row 3 in a two-item group selects item 0, then item 1, and stops on the
                // last item.
                for (var itemIndex = 0; itemIndex <= row && itemIndex < this.Groups[i].ItemCount; itemIndex++)
                {
                    var desktopGroupItem = this.Groups[i].MoveDown(itemIndex == 0 ? null : this.selectedItem);
                    if (desktopGroupItem != null)
                    {
                        if (this.selectedItem != null)
                            this.selectedItem.IsSelected = false;

                        desktopGroupItem.IsSelected = true;
                        this.SelectedItem = desktopGroupItem;
                        this.SelectedGroup = this.Groups[i];
                    }
                }

                // Only the first visible group to the right is used.
                return;
            }
        }

        // Move the selection up
        public void MoveUp(bool extendSelection)
        {
            if (this.selectedItem is null)
                return;

            for (var currentIndex = this.Groups.Count - 1; currentIndex >= 0; currentIndex--)
            {
                var desktopGroup = this.Groups[currentIndex];

                // Only the visible selected group is handled. Its MoveUp returns null at the top,
                // which leaves the selection unchanged.
                if (desktopGroup.Visibility != System.Windows.Visibility.Visible || desktopGroup != this.SelectedGroup)
                    continue;

                var previousItem = desktopGroup.MoveUp(this.selectedItem);
                if (previousItem is null)
                    continue;

                // The old item is cleared before the new one is marked, so only one item keeps
                // IsSelected set.
                if (this.selectedItem != null)
                    this.selectedItem.IsSelected = false;

                previousItem.IsSelected = true;
                this.SelectedItem = previousItem;
                this.SelectedGroup = desktopGroup;
                this.groupScroller.UpdateLayout();
                this.SelectedItem.BringIntoView();
                desktopGroup.BringIntoView();
                return;
            }
        }
    }
}
