/*
 * Shows the desktop's tile groups in a panel beside an organizer column, and lets the user filter
 * the groups and move the selection with the keyboard. Filter runs on a worker thread and marshals
 * UI reads and writes to the dispatcher. It either refills GroupLastItems from the desktop's items
 * or, when the filter text matches refreshLock, rebuilds three search-result groups from the
 * desktop's intellisense request. It then filters each group and re-places clashing groups by
 * margin. MoveDown and MoveLeft walk the Groups list and keep SelectedGroup and SelectedItem in
 * step; the SelectedItem setter raises the selection-changed handler.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    public partial class DesktopMenu : UserControl, Velrinex.Forms.IDesktop
    {

        /// <summary>
        /// Sits in grid column 2 beside the group panel; it is collapsed when the menu stops being
        /// the start menu.
        /// </summary>
        private readonly DesktopOrganizer organizer;

        /// <summary>
        /// Starts true and is cleared at the end of a Filter run.
        /// </summary>
        private bool isReady = true;

        /// <summary>
        /// Set anew by each Filter call. It is true only when refreshLock holds a non-empty string
        /// equal to the filter text. When true, Filter takes the search-result branch instead of
        /// refilling GroupLastItems, and it lays out only the groups that hold items.
        /// </summary>
        private bool isUpdating = false;
        /// <summary>
        /// Backing field of IsStartDesktopMenu; together with isUpdating it decides whether Filter
        /// refills GroupLastItems.
        /// </summary>
        private bool isStartMenu = true;

        private DateTime lastRefresh = DateTime.MinValue;

        private readonly FrameworkElement parentElement;
        private DesktopGroupItem? selectedItem;
        
        /// <summary>
        /// Static, so one value is shared by every DesktopMenu instance.
        /// </summary>
        public static object LockTasksRefresh;

        /// <summary>
        /// Holds the DesktopGroup panels. It is created disabled, Filter disables it while
        /// rebuilding, and Filter enables it again after its layout pass.
        /// </summary>
        private readonly DragWrapPanel groupPanel;
        private DesktopGroup? defaultGroup;

        /// <summary>
        /// Filter compares this with the raw filter text; only a non-empty string equal to that
        /// text turns on the search-result branch.
        /// </summary>
        private object? refreshLock;

        private DispatcherTimer? refreshTimer;

        /// <summary>
        /// Each use in this class goes through ?., and group placement falls back to the control's
        /// own width when it is null.
        /// </summary>
        private readonly ScrollViewer groupScroller;

        /// <summary>
        /// Filled by Filter's search branch: the intellisense, additionals and tokens groups land
        /// in GroupIntellisense, GroupAppointments and GroupOtherSearchResults.
        /// </summary>
        private DesktopGroup? intellisenseGroup;
        private DesktopGroup? lastItemsGroup;
        private DesktopGroup? appointmentsGroup;
        private DesktopGroup? otherSearchGroup;
        private bool newlyCreated;

        private IServerConnector serverConnector;

        private readonly VelrinexDesktop desktop;

        private DesktopGroup? selectedGroup;

        private bool hasFilteredItems;

        /// <summary>
        /// Backs Groups, whose order MoveDown and MoveLeft follow; Filter adds new groups to
        /// groupPanel.Children, not to this list.
        /// </summary>
        private readonly List<DesktopGroup> groupList = new();

        // The menu has no XAML view: InitializeComponent builds the root grid in code.
        private bool contentLoaded;
        private Grid MainGrid;
        private TextBox SearchField;
        private StackPanel SearchResultsPanel;
        private StackPanel TasksPanel;
        private ListBox IconList;
        private TreeView ObjectSearchTreeView;
        private Popup itemPopup;

        public DesktopGroup GroupIntellisense { get => intellisenseGroup; set => intellisenseGroup = value; }
        public DesktopGroup GroupLastItems { get => lastItemsGroup; set => lastItemsGroup = value; }
        public DesktopGroup GroupAppointments { get => appointmentsGroup; set => appointmentsGroup = value; }
        public DesktopGroup GroupOtherSearchResults { get => otherSearchGroup; set => otherSearchGroup = value; }
        public DesktopGroup GroupFavorites { get; set; }
        public bool NewlyCreated { get => newlyCreated; set => newlyCreated = value; }

        public IServerConnector Connector { get => serverConnector; set => serverConnector = value; }
        /// <summary>
        /// Only setting false changes the look: it collapses the organizer and clears the
        /// background. Setting true again restores neither.
        /// </summary>
        public bool IsStartDesktopMenu
        {
            get => isStartMenu; set
            {
                isStartMenu = value;

                if (!value)
                {
                    if (organizer != null)
                        organizer.Visibility = Visibility.Collapsed;

                    Background = Brushes.Transparent;
                }
            }
        }

        public VelrinexDesktop Desktop => desktop;

        /// <summary>
        /// Each set raises selectedItemChangedHandler, even for the same item. The setter does not
        /// touch IsSelected, so callers clear the old tile and mark the new one themselves, as
        /// MoveDown and MoveLeft do.
        /// </summary>
        public DesktopGroupItem? SelectedItem
        {
            get => selectedItem; set
            {
                selectedItem = value;
                selectedItemChangedHandler?.Invoke(this, EventArgs.Empty);
            }
        }
        public DesktopGroup? SelectedGroup { get => selectedGroup; set => selectedGroup = value; }
        public DesktopGroup? DefaultGroup { get => defaultGroup; set => defaultGroup = value; }
        public bool HasFilteredItems { get => hasFilteredItems; set => hasFilteredItems = value; }

        /// <summary>
        /// A read-only menu opens no object on a double click.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Whether the last group filter left any group visible.
        /// </summary>
        public bool HasVisibleGroups { get; private set; }

        // Set while a name search for the filter text runs.
        private bool isLoading;

        /// <summary>
        /// Whether the last search put any result group into the menu.
        /// </summary>
        public bool HasSearchResults { get; set; }

        /// <summary>
        /// With the task area turned off, LoadDataAsync loads nothing and hides the organizer.
        /// </summary>
        public bool IsTaskListVisible { get; set; } = true;

        /// <summary>
        /// With last items hidden, AddLastItem adds and saves nothing.
        /// </summary>
        public bool ShowLastItems { get; set; } = true;

        // Runs a search step again on the dispatcher with the same parameters.
        private delegate void ParamsCallbackHandler(object xParams);

        /// <summary>
        /// The element that shows while the menu is being built; hidden once ShowMenu is done.
        /// </summary>
        public FrameworkElement LoadingIndicator { get; set; }

        /// <summary>
        /// Shows the given group; a null group (no such group in the menu) changes nothing.
        /// </summary>
        public void ExpandGroup(DesktopGroup group)
        {
            if (group == null)
                return;
            group.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Returns the backing list itself, so changes made through it reach MoveDown and MoveLeft.
        /// </summary>
        public List<DesktopGroup> Groups => groupList;

        /// <summary>
        /// Order matters: InitializeComponent must build MainGrid before the organizer and the
        /// group panel are added to it. The organizer goes into column 2; the group panel sets no
        /// column and so lands in column 0.
        /// </summary>
        public DesktopMenu(FrameworkElement parent, VelrinexDesktop saw, IServerConnector connector)
        {
            AllowDrop = true;
            parentElement = parent;
            desktop = saw;
            Drop += PbiDesktopMenu_Drop;
            serverConnector = connector;

            InitializeComponent();

            organizer = new DesktopOrganizer(this);
            organizer.SetValue(Grid.ColumnProperty, 2);
            MainGrid.Children.Add(organizer);
            organizer.Margin = new Thickness(2, 3, 2, 0);

            // Starts disabled; Filter enables it after its layout pass.
            var wrapPnlDesktop = new DragWrapPanel
            {
                IsEnabled = false
            };
            groupPanel = wrapPnlDesktop;
            MainGrid.Children.Add(wrapPnlDesktop);

            // Changes to database objects reach the menu through OnDatabaseObjectChanged.
            connector.AfterDatabaseObjectChanged += OnDatabaseObjectChanged;
        }

        /// <summary>
        /// After the groups are placed by their margins, the group panel is given the height down to
        /// the lowest group's bottom, so that the scroller reaches every group.
        /// </summary>
        private void OnMinHeightGeneration()
        {
            // Example: groups with top margins 5 and 120 and heights 100 and 60 give max(105, 180)
            // = 180. A panel without groups gives 0 through DefaultIfEmpty.
            groupPanel.MinHeight = groupPanel.Children.OfType<DesktopGroup>().Select(a => a.Margin.Top + a.ActualHeight).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Adapts the connector's sender-and-arguments event to OnAfterDatabaseObjectChanged, which
        /// takes only the arguments.
        /// </summary>
        private void OnDatabaseObjectChanged(object sender, IAfterDatabaseObjectChangedEventArgs e) =>
            OnAfterDatabaseObjectChanged(e);

        /// <summary>
        /// The task and appointment refresh timer: reloads the organizer's entries (LoadDataAsync
        /// itself skips calls within 20 seconds of the last one).
        /// </summary>
        private async void RefreshTasksAndAppointments_Tick(object sender, EventArgs e) =>
            await LoadDataAsync();

        DesktopMenuClickEventHandler clickHandler;
        DesktopMenuDoubleClickEventHandler doubleClickHandler;
        /// <summary>
        /// Raised by the SelectedItem setter and, with null arguments, at the end of Filter.
        /// </summary>
        EventHandler selectedItemChangedHandler;

        /// <summary>
        /// The whole body runs inside Task.Run, and temp is completed only after layout and the
        /// selection notification, so awaiting Filter waits for the layout too. If the body throws,
        /// the exception surfaces from the awaited Task.Run before temp is awaited.
        /// </summary>
        public async Task Filter(string filtertext, cFilter filter)
        {


            // Example: refreshLock "abc" with filter text "abc" gives true. A null, empty or
            // non-string refreshLock gives false, and so does "abd". The comparison happens before
            // normalising, so the raw text must match.
            isUpdating = (!string.IsNullOrEmpty(refreshLock as string))
                && refreshLock.Equals(filtertext);

                TaskCompletionSource temp = new TaskCompletionSource();

                await Task.Run(() =>
                {
                    // The normalised text is what each group filters by and what the intellisense
                    // request receives.
                    filtertext = cFilterStatics.GetNormalszedFilterString(filtertext);
                    Dispatcher.Invoke(() => groupPanel.IsEnabled = false);

                    // True only when no search update runs and this is the start menu. A menu that
                    // is neither updating nor the start menu skips both branches and goes straight
                    // to layout.
                    bool needShortcutGroup()
                    {
                        if (isUpdating)
                            return false;
                        if (!IsStartDesktopMenu)
                            return false;
                        return true;
                    }

                    DesktopGroup[] grps;

                    if (needShortcutGroup())
                    {
                        {
                            IEnumerable<DesktopGroupItem>? items = null;
                            // Only the query is built on the UI thread; the foreach below
                            // enumerates it and reads desktop.Items at that point.
                            Dispatcher.Invoke(() => items = desktop.Items.Where(a => a is DesktopGroupItem).Select(a => (DesktopGroupItem)a));

                            if (items == null)
                                items = new List<DesktopGroupItem>();

                            // Created once, collapsed, and appended to the panel; later runs reuse
                            // it and only clear and refill its children.
                            if (GroupLastItems == null)
                            {
                                var item = new DesktopGroup(desktop, "Letzte Elemente", "Letzte Elemente")
                                {
                                    Visibility = Visibility.Collapsed
                                };
                                UIThread.Invoke(() => groupPanel.Children.Add(item));
                                GroupLastItems = item;
                            }

                            UIThread.Invoke(() => groupPanel.IsEnabled = false);
                            // Clearing first keeps tiles from doubling, since every desktop item
                            // is added again on each run.
                            UIThread.Invoke(() => GroupLastItems.Children.Clear());

                            foreach (var item in items)
                            {
                                UIThread.Invoke(() => GroupLastItems.Children.Add(item));
                                item.Visibility = Visibility.Visible;
                            }
                            UIThread.Invoke(() => groupPanel.IsEnabled = true);
                        }
                    }
                    else if (isUpdating)
                    {
                        List<DesktopGroup> groups = new();
                        List<DesktopGroupItem> intellisenseItems = new();
                        List<DesktopGroupItem> additionalItems = new();
                        List<DesktopGroupItem> tokenItems = new();
                        Dispatcher.Invoke(() =>
                        {
                            // The desktop returns the result groups, plus three item lists through
                            // out parameters; the call runs on the UI thread.
                            groups = desktop.RequestIntellisenseResults(filtertext, filter, out intellisenseItems, out additionalItems, out tokenItems);
                        });

                        // Any returned group counts here, with or without items.
                        hasFilteredItems = groups.Count > 0;

                        {
                            DesktopGroup? grpInt = null;
                            // Each of the three result groups is looked up by name in the returned
                            // list. When it is missing, a new collapsed group with that name is
                            // created and appended to the panel; otherwise its old children are
                            // cleared before the new items go in.
                            UIThread.Invoke(() => grpInt = groups.FirstOrDefault(a => a.Name == "mn_Groups_Intellisense"));

                            if (grpInt == null)
                            {
                                Dispatcher.Invoke(() =>
                                grpInt = new DesktopGroup(desktop, "mn_Groups_Intellisense", "mn_Groups_Intellisense")
                                {
                                    Visibility = Visibility.Collapsed
                                });

                                UIThread.Invoke(() => groupPanel.Children.Add(grpInt));
                            }
                            else
                                UIThread.Invoke(() => grpInt.Children.Clear());

                            foreach (var item in intellisenseItems)
                            {
                                UIThread.Invoke(() => grpInt.Children.Add(item));
                                item.Visibility = Visibility.Visible;
                            }

                            // Shown only when it holds at least one item, so an empty result list
                            // leaves it collapsed.
                            UIThread.Invoke(() => grpInt.Visibility = grpInt.ItemCount > 0 ?
                                                    Visibility.Visible :
                                                    Visibility.Collapsed);

                            GroupIntellisense = grpInt;

                            {
                                // Same steps for the additionals list, whose group becomes
                                // GroupAppointments.
                                grpInt = groups.FirstOrDefault(a => a.Name == "mn_Groups_Additionals");

                                if (grpInt == null)
                                {
                                    Dispatcher.Invoke(() =>
                                    grpInt = new DesktopGroup(desktop, "mn_Groups_Additionals", "mn_Groups_Additionals")
                                    {
                                        Visibility = Visibility.Collapsed
                                    });

                                    UIThread.Invoke(() => groupPanel.Children.Add(grpInt));
                                }
                                else
                                    UIThread.Invoke(() => grpInt.Children.Clear());

                                foreach (var item in additionalItems)
                                {
                                    UIThread.Invoke(() => grpInt.Children.Add(item));
                                    item.Visibility = Visibility.Visible;
                                }

                                GroupAppointments = grpInt;

                                UIThread.Invoke(() => grpInt.Visibility = grpInt.ItemCount > 0 ?
                                                        Visibility.Visible :
                                                        Visibility.Collapsed);

                                grpInt.Visibility = grpInt.ItemCount > 0 ?
                                                        Visibility.Visible :
                                                        Visibility.Collapsed;
                            }

                            {
                                // Same steps for the token list, whose group becomes
                                // GroupOtherSearchResults.
                                grpInt = groups.FirstOrDefault(a => a.Name == "mn_Groups_Tokens");

                                if (grpInt == null)
                                {
                                    Dispatcher.Invoke(() =>
                                     grpInt = new DesktopGroup(desktop, "mn_Groups_Tokens", "mn_Groups_Tokens")
                                     {
                                         Visibility = Visibility.Collapsed
                                     });

                                    UIThread.Invoke(() => groupPanel.Children.Add(grpInt));
                                }
                                else
                                    UIThread.Invoke(() => grpInt.Children.Clear());

                                foreach (var item in tokenItems)
                                {
                                    UIThread.Invoke(() => grpInt.Children.Add(item));
                                    item.Visibility = Visibility.Visible;
                                }

                                GroupOtherSearchResults = grpInt;


                                UIThread.Invoke(() => grpInt.Visibility = grpInt.ItemCount > 0 ?
                                                        Visibility.Visible :
                                                        Visibility.Collapsed);
                            }
                        }
                    }

                    #region Desktop Seite


                    List<DesktopGroup>? currentGroups = null;

                    // Snapshot taken on the UI thread; it supplies the groups laid out when no
                    // search update runs.
                    Dispatcher.Invoke(() => currentGroups = groupPanel.Children.OfType<DesktopGroup>().ToList());

                    if(currentGroups == null)
                        currentGroups = new List<DesktopGroup>();

                    // Top edge from which the next placement is searched; it is recomputed after
                    // each group.
                    double etop = 5;

                    double leftMostPoint = 0;

                    // Index of the group being laid out; the overlap checks look only at groups
                    // from this index on.
                    int groupRowIndex = 0;

                    // Content outside the control's current size is clipped from the scroller.
                    groupScroller?.Dispatcher.Invoke(() => groupScroller.Clip = new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight)));


                    // While updating, only the panel groups holding items are laid out; otherwise
                    // every group in the snapshot is.
                    if (isUpdating)
                        grps = groupPanel.Children.OfType<DesktopGroup>().Where(a => a.ItemCount > 0).ToArray();
                    else
                        grps = currentGroups.Where(a => a is not null and DesktopGroup).Cast<DesktopGroup>().ToArray();


                    foreach (DesktopGroup grp in grps)
                    {
                        // Each group applies the normalised text to its own tiles before any
                        // placement is decided.
                        Dispatcher.Invoke(() => grp.Filter(filtertext));

                        // Search results are always re-placed; other groups only when a check
                        // below finds a clash.
                        if (isUpdating)
                            grpArrange(grp);

                        else
                        {
                            // Both rectangles use fixed origins, not the groups' margins. Example:
                            // a 200×100 group gives (-20,-20,250,150). A later 200×100 group with
                            // an 80×20 caption gives (85,25,200,100), shrunk to (110,50,150,50).
                            // These intersect, so the group is re-placed.
                            var grpRect = new Rect(5, 5, grp.ActualWidth, grp.ActualHeight);
                            grpRect.Inflate(25, 25);

                            for (int i = groupRowIndex + 1; i < grps.Length; i++)
                            {
                                var otherGroup = grps[i];

                                var otherGroupV2 = new Rect(otherGroup.GroupCaption.ActualWidth + 5, otherGroup.GroupCaption.ActualHeight + 5, otherGroup.ActualWidth, otherGroup.ActualHeight);
                                // A group under 50 wide or high turns into an empty Rect here. An
                                // empty Rect intersects nothing, so such a group never causes a
                                // re-placement.
                                otherGroupV2.Inflate(-25, -25);

                                if (grpRect.IntersectsWith(otherGroupV2))
                                {
                                    grpArrange(grp);
                                    break;
                                }
                            }

                            grpRect.Inflate(-25, -25);

                            bool arranged = false;

                            // Each tile's rect, grown by 10, is tested against every tile of this
                            // and later groups. The first clash re-places the group and ends both
                            // loops through the arranged flag.
                            foreach (var item in grp.Children.OfType<DesktopGroupItem>().ToArray())
                            {
                                var itemRect = new Rect(5, 5, item.ActualWidth, item.ActualHeight);
                                itemRect.Inflate(10, 10);

                                for (int i = groupRowIndex; i < grps.Length; i++)
                                {
                                    var otherGroup = grps[i];

                                    foreach (var otherItem in otherGroup.Children.OfType<DesktopGroupItem>())
                                    {
                                        // The other tile's rect starts at the caption size plus
                                        // the tile's own width and is shrunk by 15 and 10. A tile
                                        // under 30 wide or 20 high becomes empty and never
                                        // clashes.
                                        var otherItemRect = new Rect(otherGroup.GroupCaption.ActualWidth + otherItem.ActualWidth, otherGroup.GroupCaption.ActualHeight + 5, otherItem.ActualWidth,
                                            otherItem.ActualHeight);
                                        otherItemRect.Inflate(-15, -10);


                                        // This group is in the range too, so the Equals check
                                        // keeps a tile from clashing with itself.
                                        if (itemRect.IntersectsWith(otherItemRect) && !otherItem.Equals(item))
                                        {
                                            grpArrange(grp);
                                            arranged = true;
                                            break;
                                        }
                                    }

                                    if (arranged)
                                        break;
                                }

                                if (arranged)
                                    break;
                            }
                        }

                        // Places a group by margin. Its desired size grows by 15 on each side (a
                        // 200×100 group asks for 230×130). That size goes to
                        // GeExt.GetPositionForAddingTo with the available width, etop and the
                        // groups already in the panel, and the returned pair becomes the left and
                        // top margin.
                        void grpArrange(DesktopGroup grp)
                        {
                            var size = grp.DesiredSize;
                            var rect = new Rect(5, 5, size.Width, size.Height);
                            rect.Inflate(15, 15);

                            var pos = GeExt.GetPositionForAddingTo(groupScroller?.ActualWidth ?? ActualWidth, etop, rect.Width, rect.Height, groupPanel.Children.OfType<DesktopGroup>(), Dispatcher);

                            grp.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
                            grp.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
                            grp.Margin = new Thickness(pos.Item1, pos.Item2, 0, 0);

                            // Smallest left margin handed out so far, starting from 0.
                            leftMostPoint = Math.Min(leftMostPoint, pos.Item1);
                        }

                        // After each group, etop becomes the top plus actual height of the panel
                        // group with the largest bottom margin, or 0 when the panel has no groups.
                        etop = 5;
                        Dispatcher.Invoke(() => etop = groupPanel.Children.OfType<DesktopGroup>().OrderByDescending(a => a.Margin.Bottom).Select(a =>
                                a.Margin.Top + a.ActualHeight
                        ).FirstOrDefault());

                        ++groupRowIndex;
                    }
                    #endregion

                    // With all groups placed, the panel is sized to its computed width, arranged
                    // at its current height, and its minimum height is stretched down to the
                    // lowest group.
                    Dispatcher.Invoke(() => groupPanel.Width = groupPanel.CalculateDimensions());
                    Dispatcher.Invoke(() => groupPanel.Arrange(new Rect(0, 0, groupPanel.Width, groupPanel.ActualHeight)));

                    groupPanel.IsEnabled = true;
                    Dispatcher.Invoke(() => OnMinHeightGeneration());

                    isReady = false;
                    // Listeners are told with null event arguments rather than EventArgs.Empty.
                    Dispatcher.Invoke(() => selectedItemChangedHandler?.Invoke(this, null));

                    // Completes the task that Filter awaits.
                    temp.SetResult();
                });

            await temp.Task;
        }

        public void MoveDown(bool extendSelection)
        {
            if (SelectedGroup == null)
                SelectedGroup = DefaultGroup;

            bool selectedGroupReached = false;

            // Groups before the selected one are skipped. The selected group steps from the
            // current tile, and each later visible group is asked with null; the first tile
            // returned becomes the selection. If SelectedGroup and DefaultGroup are both null, or
            // no group returns a tile, nothing changes.
            foreach (var item in Groups.Where(a => a.Visibility == Visibility.Visible))
            {
                if (item.Equals(SelectedGroup))
                    selectedGroupReached = true;

                if (!selectedGroupReached)
                    continue;

                var nextItem = item.MoveDown(item.Equals(SelectedGroup) ? selectedItem : null);

                if (nextItem == null)
                    continue;

                if (selectedItem != null)
                    selectedItem.IsSelected = false;

                nextItem.IsSelected = true;
                SelectedItem = nextItem;
                SelectedGroup = item;

                // The scroller's layout is updated before focus goes to the desktop and then to
                // the group holding the new tile.
                groupScroller?.UpdateLayout();

                Desktop.Focus();
                item.Focus();
                return;
            }
        }

        public void MoveLeft(bool extendSelection)
        {
            if (selectedItem == null)
                return;

            // Searches from the end for the visible group equal to SelectedGroup; if that group is
            // hidden or not in Groups, the loop ends without a change. The first group has no
            // group to its left.
            for (int groupIndexOfSelectedItem = Groups.Count - 1; groupIndexOfSelectedItem >= 0; groupIndexOfSelectedItem--)
            {
                var item = Groups[groupIndexOfSelectedItem];

                if (item.Visibility != Visibility.Visible || !item.Equals(SelectedGroup))
                    continue;

                if (groupIndexOfSelectedItem <= 0)
                    return;

                // Hidden groups are passed over, so the target is the nearest visible group to the
                // left.
                for (int i = groupIndexOfSelectedItem - 1; i >= 0; i--)
                {
                    if (Groups[i].Visibility != Visibility.Visible)
                        continue;

                    // The row is the tile's visible index in its group; the target group is then
                    // walked that many steps plus one.
                    int rowIndex = SelectedGroup.GetVisibleIndexItem(selectedItem);

                    // Example: a tile at visible row 2 with a two-tile group on the left. Steps
                    // j=0 and j=1 run, and j=2 returns, so the selection stays where step j=1 put
                    // it.
                    for (int j = 0; j <= rowIndex; j++)
                    {
                        if (j >= Groups[i].ItemCount)
                            return;

                        // The first step passes null; each later step starts from the tile the
                        // previous step selected, which now lies in the target group.
                        var targetItem = Groups[i].MoveDown(j == 0 ? null : selectedItem);

                        if (targetItem == null)
                            continue;

                        if (selectedItem != null)
                            selectedItem.IsSelected = false;

                        targetItem.IsSelected = true;
                        SelectedItem = targetItem;
                        SelectedGroup = Groups[i];
                    }

                    return;
                }

                return;
            }
        }

        /// <summary>
        /// True while the menu is taken out of the desktop's layout (collapsed); a menu that is only
        /// behind the element the desktop shows (hidden) still counts as shown (GetDesktopMenu).
        /// </summary>
        public bool IsHidden => Visibility == Visibility.Collapsed;

        /// <summary>
        /// Files dropped on a tile are taken by the tile itself (DesktopGroupItem.OnDrop, which marks
        /// the drop handled once its files are stored); a drop anywhere else on the menu has no target, so
        /// its route ends here without effect.
        /// </summary>
        private void PbiDesktopMenu_Drop(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The names of the tab forms (history, design, Lua, pivot design; see MainForm) checked in
        /// the menu for a detail view. The menu of this version shows no such check marks, so the
        /// list is empty.
        /// </summary>
        public static List<string> GetCheckedTabFormsNames(VelrinexDetailViewEx detailView)
        {
            return new List<string>();
        }

        /// <summary>
        /// Fills the menu once the desktop has records to show. The groups and tiles come from the
        /// server's table list (ShowMenu), not from the rows, and are built only once: a later
        /// call, appending or not, keeps the groups already there.
        /// </summary>
        public void FillMenu(Velrinex.Client.Common.DataLayer.IDataRowCollection rows, bool append)
        {
            if (Groups.Count == 0)
                ShowMenu();
        }
    }
}
