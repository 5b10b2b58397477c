/*
 * Builds the desktop menu's element tree in code and manages its groups, recently used items and a
 * once-a-minute refresh of tasks and appointments. InitializeComponent creates the grid and its
 * children once. ShowTasksBegin starts a one-minute DispatcherTimer and subscribes to the
 * organizer's drag-completed event. OnOrganizerChanged undoes both on the first completed drag,
 * and Dispose stops the timer and detaches from the connector's change event. Each group is kept
 * in both groupPanel and the Groups collection, so the two stay in step.
 */
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
        /// <summary>
        /// Runs once per type before any member of DesktopMenu is used, so every menu instance
        /// shares the same LockTasksRefresh object.
        /// </summary>
        static DesktopMenu ()
        {
            LockTasksRefresh = new object ();
        }

        public void InitializeComponent ()
        {
            // Repeated calls do nothing; without this guard a second call would build a new grid
            // and replace Content, orphaning the earlier elements.
            if ( contentLoaded )
            {
                return;
            }

            contentLoaded = true;

            MainGrid = new Grid ();
            this.Content = MainGrid;

            // The elements the menu's pieces name: the search field, the panel of search results,
            // the task panel, the icon list with its object tree, and the popup of a selected item.
            SearchField = new TextBox { Visibility = Visibility.Collapsed };
            SearchResultsPanel = new StackPanel ();
            TasksPanel = new StackPanel ();
            IconList = new ListBox { Visibility = Visibility.Collapsed };
            ObjectSearchTreeView = new TreeView { Visibility = Visibility.Collapsed };
            // The popup is not added to the grid; it is placed relative to this control through
            // PlacementTarget.
            itemPopup = new System.Windows.Controls.Primitives.Popup { PlacementTarget = this };
            MainGrid.Children.Add ( SearchField );
            MainGrid.Children.Add ( SearchResultsPanel );
            MainGrid.Children.Add ( TasksPanel );
            MainGrid.Children.Add ( IconList );
            MainGrid.Children.Add ( ObjectSearchTreeView );
        }

        private void BubbleOnDesktopMenuClickEvent ( object sender, DesktopMenuClickEventArgs e )
        {
            // With no handler attached, the click is dropped.
            if ( clickHandler != null )
            {
                clickHandler ( sender, e );
            }
        }

        public void ShowTasksBegin ()
        {
            if ( ! this.IsLoaded )
            {
                organizer.Visibility = Visibility.Collapsed;
                return;
            }

            if ( organizer == null )
            {
                return;
            }

            refreshTimer = new DispatcherTimer ();

            refreshTimer.Tick += RefreshTasksAndAppointments_Tick;
            // The TimeSpan arguments are hours, minutes and seconds, so ticks come one minute
            // apart.
            refreshTimer.Interval = new TimeSpan ( 0, 1, 0 );
            refreshTimer.Start ();

            organizer.DragCompletedEvent += OnOrganizerChanged;
        }

        private void OnOrganizerChanged ( object sender , EventArgs e )
        {
            if ( organizer == null )
            {
                return;
            }

            // Drag completions from any other source are ignored and leave the timer running.
            if ( ! organizer.Equals ( sender ) )
            {
                return;
            }

            // Unsubscribing first means later drags never reach this handler again, even when the
            // timer is already null below.
            organizer.DragCompletedEvent -= OnOrganizerChanged;

            if ( refreshTimer == null )
            {
                return;
            }

            refreshTimer.Tag = String.Empty;
            refreshTimer.Stop ();
            // The tick handler is detached as well as the timer being stopped, so the timer no
            // longer refers to this control.
            refreshTimer.Tick -= RefreshTasksAndAppointments_Tick;

            refreshTimer = null;
        }

        public void Dispose ()
        {
            Connector.AfterDatabaseObjectChanged -= OnDatabaseObjectChanged;
            Event.DoOnTheFly ( this , null );
            
            this.Tag = String.Empty;

            // The timer is null here when ShowTasksBegin never started one or OnOrganizerChanged
            // already released it.
            if ( refreshTimer != null )
            {
                refreshTimer.Stop ();
            }

            refreshTimer = null;
        }

        private DesktopGroup FindFirstGroup ()
        {
            // Returns the first group flagged DoNotRemove, or null when none is flagged or Groups
            // is empty.
            return Groups.FirstOrDefault(a => a.DoNotRemove);
        }

        public bool ExistsGroup ( string name )
        {
            // The == string comparison is ordinal and case-sensitive, so "Work" does not match
            // "work".
            return Groups.Any ( a => a.Name == name );
        }

        public void AddGroup ( DesktopGroup group )
        {
            // The group goes into both the visual panel and Groups, so ExistsGroup and
            // FindFirstGroup see exactly the groups shown.
            group.Margin = new Thickness ( 3 );
            this.groupPanel.Children.Add ( group );
            this.Groups.Add ( group );
        }

        public void AddLastItem ( object @object , String filtertext )
        {
            if ( ! ShowLastItems )
            {
                return;
            }

            UpdateLayout ();

            // The item is added to the last-items group and then saved through the same Connector.
            GroupLastItems.AddItem ( Connector , @object );
            GroupLastItems.SaveItem ( Connector , @object );
        }

        private bool IsGroupFiltered ( DesktopGroup group )
        {
            // The last-items and favorites groups are exempt from filtering: for GroupFavorites
            // this returns false, for any other group true.
            if ( group.Equals ( GroupLastItems ) )
            {
                return false;
            }

            return ! group.Equals ( GroupFavorites );
        }

        private void SetupTaskList()
        {
            TasksPanel.Children.Clear ();

            organizer.ListBoxTasks.Items.Clear ();
            organizer.UpdateLayout ();

            // DataContext is set to the same Items collection just cleared, which the task load
            // then refills.
            organizer.DataContext = GetTasks();
        }

        /// <summary>
        /// The task list's entries: the organizer's list items, which the load fills with the
        /// tasks and appointments it reads (AddTask, AddAppointment).
        /// </summary>
        private ItemCollection GetTasks()
        {
            return organizer.ListBoxTasks.Items;
        }
    }
}
