/*
 * Manages the groups in the desktop menu's group panel. Each named group is created at most once;
 * its click events are wired to the menu's handlers, and it is added to both groupPanel.Children
 * and the Groups list so the two stay in step. Dynamic groups are removed from both again.
 * ShowLastFilterText keeps a recent-searches list in GroupLastItems, so CreateLastItemsGroup needs
 * to run before it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
        // ReSharper disable once UnusedMember.Global
        public void AddSearchGroupItem(string groupName, object @object)
        {
            // Adds the item to every group whose name matches exactly. If no group matches,
            // nothing happens; if several share the name, each one gets the item.
            foreach (var group in Groups.Where(x => x.Name == groupName))
            {
                group.AddItem(Connector, @object);
            }
        }

        private void RemoveGroupsFromPanel()
        {
            // Walks backwards so that removing a child does not shift the indexes still to be
            // visited.
            for (var i = groupPanel.Children.Count - 1; i >= 0; i--)
            {
                // The cast expects every child of the panel to be a DesktopGroup; any other child
                // type throws InvalidCastException.
                var group = (DesktopGroup)groupPanel.Children[i];
                if (group.IsDynamicGroup)
                {
                    groupPanel.Children.Remove(group);
                    Groups.Remove(group);
                }
            }
        }

        // ReSharper disable once UnusedMember.Global
        public void CreateIntellisenseGroup()
        {
            // This guard makes repeated calls harmless: the search group is built only once.
            if (GroupIntellisense != null) return;
            GroupIntellisense = CreateGroup("Search", Properties.Resources.GroupsSearch);
        }

        // ReSharper disable once UnusedMember.Global
        public void CreateAppointmentsGroup()
        {
            if (GroupAppointments != null) return;
            GroupAppointments = CreateGroup("Appointments", Properties.Resources.GroupsAppointments);
        }

        // ReSharper disable once UnusedMember.Global
        public void CreateLastItemsGroup()
        {
            if (GroupLastItems != null) return;
            GroupLastItems = CreateGroup("LastItems", Properties.Resources.GroupsLastItems);
        }

        private DesktopGroup CreateGroup(string name, string header)
        {
            var group = new DesktopGroup(Desktop, name, header);
            // Inserting at index 0 puts the most recently created group first. The matching
            // Groups.Insert(0, ...) below keeps the list in the same order.
            groupPanel.Children.Insert(0, group);
            Grid.SetRow(group, 0);
            Grid.SetColumn(group, 1);
            group.DesktopMenuClick += BubbleOnDesktopMenuClickEvent;
            group.DesktopMenuDoubleClick += OnDesktopMenuClick;
            group.Margin = new Thickness(3);
            Groups.Insert(0, group);
            // New groups start hidden. For the last-items group, ShowLastFilterText makes it
            // visible once it has children.
            group.Visibility = Visibility.Collapsed;
            return group;
        }

        public void ShowLastFilterText(string filtertext, VelrinexObject obj)
        {
            try
            {
                // Before the control is loaded, the call does nothing at all, not even a
                // visibility update.
                if (IsLoaded)
                {
                    // An empty filter text adds no entry, but the visibility below is still
                    // recomputed.
                    if (filtertext.Length > 0)
                    {
                        // Removes older entries with the same text, ignoring case and surrounding
                        // whitespace, so a repeated search moves to the top instead of appearing
                        // twice.
                        for (var i = GroupLastItems.Children.Count - 1; i >= 0; i--)
                        {
                            var gr = GroupLastItems.Children[i] as DesktopGroupItem;
                            if (gr == null)
                            {
                                continue;
                            }

                            var s = gr.Tag as SearchTerm;
                            if (s != null)
                            {
                                if (string.Equals(s.Filtertext.ToString().Trim(), filtertext.Trim(), StringComparison.OrdinalIgnoreCase))
                                {
                                    GroupLastItems.Children.RemoveAt(i);
                                }
                            }
                            else
                            {
                                var tob = gr.Tag as VelrinexObject;
                                if (tob != null && string.Equals(tob.FiltertextForLastItems.ToString().Trim(), filtertext.Trim(), StringComparison.OrdinalIgnoreCase))
                                {
                                    GroupLastItems.Children.RemoveAt(i);
                                }
                            }
                        }

                        if (obj != null)
                        {
                            // For example, filter "smith" with the plural caption "Customers"
                            // gives "smith (Customers)".
                            obj.Caption = filtertext + " (" + Connector.GetDatabaseObjectCaptionPlural(obj.ObjectName) + ")";
                            obj.FiltertextForLastItems = filtertext;
                            GroupLastItems.AddItem(Connector, obj, 0);
                        }
                        else
                        {
                            // The GUID with hyphens stripped (32 hex digits) gives each stored
                            // search a distinct name.
                            var srr = new SearchTerm()
                            {
                                Name = string.Format("LastSearch.{0}", Guid.NewGuid().ToString().Replace("-", string.Empty)),
                                Filtertext = filtertext,
                                Caption = filtertext
                            };
                            GroupLastItems.AddItem(Connector, srr, 0);
                        }

                        // New entries go in at index 0, so index 10 is the oldest. A list that
                        // held ten entries stays at ten.
                        if (GroupLastItems.Children.Count > 10)
                        {
                            GroupLastItems.Children.RemoveAt(10);
                        }
                    }

                    GroupLastItems.Visibility = GroupLastItems.Children.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and the search group is hidden.
                this.LogException(ex, "7,4/4:");
                GroupIntellisense.Visibility = Visibility.Collapsed;
            }
        }

        private DesktopGroup CreateSearchGroup(string name, string header)
        {
            // Unlike CreateGroup, this group is appended at the end, placed in column 0 and kept
            // in the defaultGroup field.
            defaultGroup = new DesktopGroup(Desktop, name, header, true);
            groupPanel.Children.Add(defaultGroup);
            Groups.Add(defaultGroup);
            Grid.SetRow(defaultGroup, 0);
            Grid.SetColumn(defaultGroup, 0);
            defaultGroup.DesktopMenuClick += BubbleOnDesktopMenuClickEvent;
            defaultGroup.DesktopMenuDoubleClick += OnDesktopMenuClick;
            defaultGroup.Margin = new Thickness(3);
            return defaultGroup;
        }
    }
}
