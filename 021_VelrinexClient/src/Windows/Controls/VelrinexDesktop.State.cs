using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// State and small steps of the desktop that its pieces use and none of them holds.
    /// </summary>
    public partial class VelrinexDesktop : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property the desktop reports on changes (MainContent).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // The events below are subscribed by the main window (SubscribeDesktopEvents); no piece of
        // the desktop raises them.

        /// <summary>
        /// The main window makes the desktop's tab not closable when it is raised.
        /// </summary>
        public event RoutedEventHandler DoSearchAll;

        /// <summary>
        /// Subscribed by the main window with OnShowThread.
        /// </summary>
        public event RoutedEventHandler DoShowThread;

        /// <summary>
        /// The main window closes itself when it is raised.
        /// </summary>
        public event RoutedEventHandler DoSearchResult;

        /// <summary>
        /// The main window sets the caption of the desktop's tab again when it is raised.
        /// </summary>
        public event EventHandler LockScreen;

        /// <summary>
        /// Raised when the desktop's layout was saved; the main window restarts its refresh timer
        /// then.
        /// </summary>
        public event RoutedEventHandler SaveLayout;

        /// <summary>
        /// The depth of the navigation shown in the bread crumb: the app link navigator counts it up
        /// with every link level it adds and sets it back when it goes back to a level; stepping back
        /// one view counts it down.
        /// </summary>
        public int AppLinkLevel { get; set; }

        /// <summary>
        /// Switched off by the app link navigator while it removes the levels after the one selected,
        /// and on again after.
        /// </summary>
        public static bool IsRefreshEnabled { get; set; } = true;

        /// <summary>
        /// Set by ShowElementAsync when a shown view other than a list or pivot grid brought
        /// variables along that it cannot take; cleared when the next view is shown.
        /// </summary>
        private bool DashboardVariablesPending;

        /// <summary>
        /// Guards the loading counter of ShowLoadingInTab/CollapseLoadingInTab.
        /// </summary>
        private readonly object SpinningWheelLock = new object();

        /// <summary>
        /// A view of the desktop asks to be taken down (a detail view's CloseThis, a list closing):
        /// the view is closed and the desktop goes back to the view it was opened from. A sender
        /// that is not one of the desktop's views changes nothing.
        /// </summary>
        private async void HandleUnloadAsync(object sender, EventArgs e)
        {
            if (sender is UIElement element && GetDesktopElement(element) != null)
                await CloseElement(element);
        }

        /// <summary>
        /// Shows or hides the desktop's search panel. Opening a list by name hides it while the list
        /// loads; ShowElementAsync shows it again with the list.
        /// </summary>
        private Task SetSearchVisibleAsync(bool visible)
        {
            StackPanelSearchBoxV2.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the work under the desktop's lock: with the spinning wheel, the wheel is the lock and a
        /// call made while it is up is dropped; without it, the work runs only while no load holds the
        /// desktop's load lock, with the applications of the button bar disabled meanwhile.
        /// </summary>
        private Task CallWithLockIfFree(Func<Task> funcDoWhenUnlocked, bool showSpinningWheel)
        {
            return showSpinningWheel
                ? CallWithSpinningWheelIfFree(funcDoWhenUnlocked)
                : CallWithLockIfFree(this, funcDoWhenUnlocked, () => { });
        }

        /// <summary>
        /// What the desktop reports on the view it shows: the content shown and, while an e-mail is
        /// shown, the account it is written from (ShowElementAsync sets both).
        /// </summary>
        public DesktopViewModel ViewModel { get; } = new DesktopViewModel();

        /// <summary>
        /// When set, a view shown on the desktop that takes a search starts with an empty search box
        /// (ShowElementAsync); off by default, so the search text stays from view to view.
        /// </summary>
        public bool ResetSearchOnChange { get; set; }

        /// <summary>
        /// Set while the desktop handles a change of its list; the refresh timer skips its ticks
        /// meanwhile.
        /// </summary>
        private bool dealingWithListChange;

        /// <summary>
        /// When set, a list reached by closing a detail view is shown as it is, without reading its
        /// records again (CloseSelectedTab); off by default.
        /// </summary>
        public bool SkipGridRefresh { get; set; }

        /// <summary>
        /// A closed object selector leaves the desktop's view: the selectors among the desktop's
        /// views are hidden.
        /// </summary>
        private void HideDatabaseObjectSelector()
        {
            foreach (var selector in GridDesktop.Children.OfType<DatabaseObjectSelector.DatabaseObjectSelector>())
                selector.Visibility = Visibility.Collapsed;
        }

        private DesktopSearchFilter searchFilter;

        /// <summary>
        /// The filter state of the desktop's search bar for the list shown.
        /// </summary>
        private DesktopSearchFilter SearchFilter => searchFilter ??= new DesktopSearchFilter(this);

        /// <summary>
        /// The search bar's text is applied to the list shown: the list reads its records again with
        /// its current filter and the text as quick-search text. The filter counts as active while
        /// there is a text. Nothing is read while no list is shown.
        /// </summary>
        private async void ApplyFilter(DesktopSearchFilter filter, string filterText)
        {
            filter.IsFilterActive = !string.IsNullOrEmpty(filterText);

            VelrinexGrid grid = ActiveGrid;
            if (grid != null)
                await grid.ApplyFilterAsync(grid.CurrentFilter, filterText, false, false);
        }

        /// <summary>
        /// A loaded list reads its records again with the filter given (OnViewLoaded: the filter of
        /// its table).
        /// </summary>
        private async void ApplyFilter(VelrinexGrid grid, Velrinex.Database.cFilter filter)
        {
            await grid.ApplyFilterAsync(filter);
        }

        /// <summary>
        /// Fits the desktop's buttons to the list that has loaded (OnViewLoaded): the action button
        /// and the refresh button follow the list shown.
        /// </summary>
        /// <summary>
        /// The last items opened on the desktop (the menu's last-items group keeps them here,
        /// DesktopGroup.SaveItem); the menu's Filter shows them again.
        /// </summary>
        public List<object> Items { get; } = new List<object>();

        /// <summary>
        /// The search that opens an object's list: the list of objectName (the list shown when no
        /// name is given) is shown, a list not open yet is opened (SetupObjectGridAsync through
        /// ShowObjectGridFilterAsync); a filter text and a filter given go to it, and with reload it
        /// reads its rows again with the row selectRowTag selected. multiSelect is only passed on by
        /// the callers: the desktop's lists choose their own selection mode.
        /// </summary>
        private async Task SearchAndOpenObjectAsync(object selectRowTag, string objectName, Velrinex.Database.cFilter filter, string filterText, bool multiSelect, bool reload)
        {
            VelrinexGrid grid;
            if (string.IsNullOrEmpty(objectName))
                grid = ActiveGrid;
            else if (await ActivateExistingGridAsync(objectName))
                grid = MainContent as VelrinexGrid;
            else
                grid = await ShowObjectGridFilterAsync(new VelrinexObject(objectName, objectName, objectName, filter), true, filter);

            if (grid == null)
                return;

            if (filterText != null)
                grid.SetFilterText(filterText);
            if (filter != null)
                grid.SetFilter(filter);
            if (reload)
                await grid.RefreshAsync(true, selectRowTag as string, false);
        }

        /// <summary>
        /// The GUIDs of the records selected on the desktop: a list's selection (for a detail view
        /// the selection of the list it shows), else the detail view's own record; empty for any
        /// other content.
        /// </summary>
        public List<string> GetSelectedGUIDSWithDetail()
        {
            VelrinexGrid grid = ActiveGrid;
            if (grid != null)
                return grid.GetSelectedGUIDS();

            var ret = new List<string>();
            if (MainContent is VelrinexDetailViewEx detailView && !string.IsNullOrEmpty(detailView.ActiveGUID))
                ret.Add(detailView.ActiveGUID);
            return ret;
        }

        /// <summary>
        /// A cached detail view's tab closes: the view at that place of the history is no longer
        /// kept as a cached tab (IsCached).
        /// </summary>
        private void ReleaseCachedTab(int index)
        {
            if (index >= 0 && index < ExtraElements.Count && ExtraElements[index] is VelrinexDetailViewEx detailView)
                detailView.IsCached = false;
        }

        private void PrepareView()
        {
            RefreshActionButton();
            UpdateRefreshButtonVisibility();
        }

        /// <summary>
        /// The list's data source changed (it loaded again): when it is the list shown, the
        /// desktop's buttons follow it (PrepareView).
        /// </summary>
        private void HandleDesktopLoaded(object sender, EventArgs e)
        {
            if (Equals(sender, ActiveGrid))
                PrepareView();
        }

        /// <summary>
        /// Sets up the search for the first list loaded while the search box is empty: the box shows
        /// the list's quick-search text.
        /// </summary>
        private void InitializeSearch()
        {
            VelrinexGrid grid = ActiveGrid;
            if (grid != null && !string.IsNullOrEmpty(grid.OriginalFiltertext))
                SearchBox.Text = grid.OriginalFiltertext;
        }

        /// <summary>
        /// The info bar shows the debug text given (red on request); with no text, as when a new view
        /// is shown, the bar is hidden.
        /// </summary>
        private Task UpdateDebugInformationAsync(string text, bool useRed)
        {
            if (string.IsNullOrEmpty(text))
                HideInfo();
            else
                ShowInfo(text, useRed);

            return Task.CompletedTask;
        }

        /// <summary>
        /// What the desktop reports on the view it shows (its ViewModel).
        /// </summary>
        public class DesktopViewModel
        {
            /// <summary>
            /// The content shown on the desktop.
            /// </summary>
            public ActiveContentState ActiveContent { get; } = new ActiveContentState();

            /// <summary>
            /// The mail state: the account of the e-mail shown last.
            /// </summary>
            public MailStateInfo MailState { get; } = new MailStateInfo();
        }

        /// <summary>
        /// The content shown on the desktop (MainContent, as ShowElementAsync sets it).
        /// </summary>
        public class ActiveContentState
        {
            public UIElement Content { get; set; }
        }

        /// <summary>
        /// The account the e-mail shown on the desktop is written from.
        /// </summary>
        public class MailStateInfo
        {
            public Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo Account { get; set; }
        }

        /// <summary>
        /// The filter state of the desktop's search bar: whether a filter is active on the list
        /// shown, whether the list has a filter saved under a name selected, and the search text.
        /// </summary>
        private class DesktopSearchFilter
        {
            private readonly VelrinexDesktop desktop;

            public DesktopSearchFilter(VelrinexDesktop desktop)
            {
                this.desktop = desktop;
            }

            public bool IsFilterActive { get; set; }

            public bool HasSavedFilter => desktop.ActiveGrid?.SelectedFilterName != null;

            public string FilterText => desktop.SearchBox.Text;
        }

        /// <summary>
        /// The spinning wheel (the busy layer) as the lock: while it is up the call is dropped, else the
        /// wheel is shown for the time of the work.
        /// </summary>
        private async Task CallWithSpinningWheelIfFree(Func<Task> funcDoWhenUnlocked)
        {
            if (busyIndicator.IsBusy)
                return;

            StartSpinningWheel();
            try
            {
                await funcDoWhenUnlocked();
            }
            finally
            {
                StopSpinningWheel();
            }
        }
    }
}
