#pragma warning disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using Newtonsoft.Json;
using Velrinex;
using Velrinex.Types;
using DevExpress.Data.Filtering;
using Velrinex.Database;
using Velrinex.Client.Windows.Controls.Helpers;
using DevExpress.Utils;
using Velrinex.Client.Windows.Controls.DefaultControls.SelectionBoxHelpers;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Json;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl
    {
        public ServerConnectorDataTable ConnectorDataTable
        {
            get { return (ServerConnectorDataTable)GetValue(ConnectorDataTableProperty); }
            set { SetValue(ConnectorDataTableProperty, value); }
        }

        public IServerConnector Connector
        {
            get { return (IServerConnector)GetValue(ConnectorProperty); }
            set { SetValue(ConnectorProperty, value); }
        }

        public string Value
        {
            get
            {
                // A null text and an empty text both read as null, so callers never receive an
                // empty string.
                if (FiltertextBox.Text == null)
                {
                    return null;
                }
                if (FiltertextBox.Text.Length == 0)
                {
                    return null;
                }
                return FiltertextBox.Text;
            }
            set
            {
                // isSettingValue stays true for the whole assignment and is reset in the finally
                // block, even if writing the text throws.
                isSettingValue = true;
                try
                {
                    bool wasLoaded = isLoaded;
                    try
                    {
                        // isLoaded is cleared only while the text is written and the text is
                        // selected. The previous value is restored afterwards, including on
                        // failure.
                        isLoaded = false;
                        FiltertextBox.Text = value;
                        this.SelectAll();
                    }
                    finally
                    {
                        isLoaded = wasLoaded;
                    }
                    // filterChanged is cleared after the text is written, so a value set in code
                    // does not leave the flag raised.
                    filterChanged = false;
                }
                finally
                {
                    isSettingValue = false;
                }
            }
        }

        public VelrinexSelectionbox()
        {
            isLoaded = true;
            PendingFilterText = string.Empty;
            isReady = true;
            buttonHelper = new SelectionBoxButtonHelper();
            // The list starts empty, so callers can add captions without a null check.
            GridControlFieldCaptionsToCleanFromILikeFilters = new List<string>();
            initial = true;
            this.InitializeComponent();
            // Bindings inside MainGrid resolve against this control's own properties.
            this.MainGrid.DataContext = this;
            // ValueChanged subscribers are notified once the control has loaded, not only on user
            // edits.
            this.Loaded += new RoutedEventHandler(RaiseValueChanged);
            this.FiltertextBox.PreviewKeyDown += new KeyEventHandler(ComboBox_KeyDown);
            this.FiltertextBox.KeyDown += new KeyEventHandler(OnFilterKeyDown);
            this.FiltertextBox.TextChanged += new System.Windows.Controls.TextChangedEventHandler(FiltertextBox_EditValueChanged);
            this.FiltertextBox.GotFocus += new RoutedEventHandler(HandleFilterButtonClick);
            this.FiltertextBox.LostFocus += new RoutedEventHandler(FiltertextBox_LostFocus);
            this.FilterButton.Click += new RoutedEventHandler(SyncFilterText);
            // Read-only state is taken from IsEnabled at construction. Later changes arrive
            // through OnIsEnabledChanged.
            this.SelectionBoxButtonHelper.IsReadOnly = !IsEnabled;
            this.FilterButton.Visibility = Visibility.Collapsed;
            FilterButtonNew.PreviewMouseUp += new MouseButtonEventHandler(FilterButtonNew_PreviewMouseUp);
            this.FilterButtonNew.Cursor = Cursors.Hand;
            // Passing true registers the handler for events already marked handled, so presses
            // outside the captured element still reach HandlePreviewMouseDown.
            this.AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(HandlePreviewMouseDown), true);
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(OnIsEnabledChanged);
        }

        public bool EnableMultiSelectInFilters
        {
            get { return isInitializing; }
            set { isInitializing = value; }
        }


        public bool IsFiltering
        {
            get { return filtering; }
            set
            {
                filtering = value;
            }
        }

        public event EventHandler ValueChanged
        {
            add
            {
                // Lock-free subscribe: read the current delegate, combine, and publish only if the
                // field is still the one read. Otherwise retry with the newer value, so concurrent
                // subscriptions are not lost.
                EventHandler current = selectionChangedHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref selectionChangedHandler, combined, previous);
                }
                while ((object)current != previous);
            }
            remove
            {
                // Same compare-and-swap loop for removal. Removing the last handler leaves the
                // field null.
                EventHandler current = selectionChangedHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler removed = (EventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref selectionChangedHandler, removed, previous);
                }
                while ((object)current != previous);
            }
        }

        public event RoutedEventHandler LoadedAll
        {
            add
            {
                // Same compare-and-swap subscription pattern as ValueChanged, applied to
                // loadedAll.
                RoutedEventHandler current = loadedAll;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    RoutedEventHandler combined = (RoutedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref loadedAll, combined, previous);
                }
                while ((object)current != previous);
            }
            remove
            {
                RoutedEventHandler current = loadedAll;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    RoutedEventHandler removed = (RoutedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref loadedAll, removed, previous);
                }
                while ((object)current != previous);
            }
        }

        public event OpenRecordInDetailViewEventHandler OpenRecordInDetailViewClick
        {
            add
            {
                // Same compare-and-swap subscription pattern, applied to openRecordHandler.
                OpenRecordInDetailViewEventHandler current = openRecordHandler;
                OpenRecordInDetailViewEventHandler previous;
                do
                {
                    previous = current;
                    OpenRecordInDetailViewEventHandler combined = (OpenRecordInDetailViewEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref openRecordHandler, combined, previous);
                }
                while ((object)current != previous);
            }
            remove
            {
                OpenRecordInDetailViewEventHandler current = openRecordHandler;
                OpenRecordInDetailViewEventHandler previous;
                do
                {
                    previous = current;
                    OpenRecordInDetailViewEventHandler removed = (OpenRecordInDetailViewEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref openRecordHandler, removed, previous);
                }
                while ((object)current != previous);
            }
        }

        public event RoutedEventHandler InfoClick
        {
            add
            {
                // Same compare-and-swap subscription pattern, applied to clickHandler.
                RoutedEventHandler current = clickHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    RoutedEventHandler combined = (RoutedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref clickHandler, combined, previous);
                }
                while ((object)current != previous);
            }
            remove
            {
                RoutedEventHandler current = clickHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    RoutedEventHandler removed = (RoutedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref clickHandler, removed, previous);
                }
                while ((object)current != previous);
            }
        }

        public new event RoutedEventHandler MouseDoubleClick
        {
            add
            {
                // Subscribers to this event are stored in keyDownHandler, not in the base
                // MouseDoubleClick event, which this member hides.
                RoutedEventHandler current = keyDownHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    RoutedEventHandler combined = (RoutedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref keyDownHandler, combined, previous);
                }
                while ((object)current != previous);
            }
            remove
            {
                RoutedEventHandler current = keyDownHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    RoutedEventHandler removed = (RoutedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref keyDownHandler, removed, previous);
                }
                while ((object)current != previous);
            }
        }

        /// <summary>
        /// After a record of objectName was saved in a detail view opened from the box's field:
        /// the selected record's display value is read again. A box listing another object is
        /// left alone.
        /// </summary>
        public async System.Threading.Tasks.Task RefreshAsync(string objectName, bool focusNextControl)
        {
            if (!string.Equals(objectName, DatabaseObjectName))
                return;

            await WildcardFilterSearchWithParameters(ValueGuid, focusNextControl);
        }

        // Members the other pieces of the box call.

        /// <summary>
        /// The display text of the chosen record, as the filter box shows it.
        /// </summary>
        public string DisplayedText { get; set; }

        /// <summary>
        /// The server the linked object lives on; empty for the server the client is connected to.
        /// </summary>
        public string ServerId { get; set; }

        /// <summary>
        /// The source type of the box's data; clearing is offered for one type only.
        /// </summary>
        public string SourceType { get; set; }

        /// <summary>
        /// When set, focus stays in the box after a record has been chosen.
        /// </summary>
        public bool KeepsFocus { get; set; }

        /// <summary>
        /// The record attached to the box and its display text; Dispose clears them.
        /// </summary>
        public string AttachedValueGuid { get; set; }

        public string AttachedValue { get; set; }

        /// <summary>
        /// Set once a selection has been applied to the box.
        /// </summary>
        public bool IsSelectionSet { get; set; }

        /// <summary>
        /// When set, choosing opens the detail view of the linked object instead of the dropdown list.
        /// </summary>
        public bool IsDetailViewSelection { get; set; }

        /// <summary>
        /// The records selected before the current selection replaced them (multiple selection).
        /// </summary>
        private List<string> OldSelectedItems { get; set; }

        /// <summary>
        /// 1 while the grid data is being written; the filter waits until it is released.
        /// </summary>
        private int x_lock;

        private void SetBusyState(bool busy)
        {
            isBusy = busy;
        }

        private void SetFilterMode(bool filterMode)
        {
            IsFiltering = filterMode;
        }

        /// <summary>
        /// The selection button lists all records of the linked object.
        /// </summary>
        private async void OnSelectionButtonClick(object sender, RoutedEventArgs e)
        {
            await ShowAllRecordsAsync();
        }

        /// <summary>
        /// F3 in filter mode runs the filter with the typed text.
        /// </summary>
        private async Task HandleFilterKeyAsync(KeyEventArgs e)
        {
            filterChanged = false;
            SelectedText = FiltertextBox.Text;
            await DisplayDetailViewAsync(true, false, false);
        }

        /// <summary>
        /// The server id when the box names one, else the object name.
        /// </summary>
        private static string GetMundoIdOrServer(string serverId, string objectName)
        {
            return string.IsNullOrEmpty(serverId) ? objectName : serverId;
        }

        /// <summary>
        /// Adds the grid's selected record to the selected records (multiple selection) and
        /// applies it.
        /// </summary>
        private async Task SelectItemAsync(object item, bool focusNextControl)
        {
            string recordGuid = ContentGrid.SelectedGuids.FirstOrDefault();
            if (SelectedGuids == null)
                SelectedGuids = new List<string>();
            if (recordGuid != null && !SelectedGuids.Contains(recordGuid))
                SelectedGuids.Add(recordGuid);
            await WildcardFilterSearchWithParameters(recordGuid, focusNextControl);
        }

        /// <summary>
        /// Builds the popup grid on first use and loads its data; false when loading fails.
        /// </summary>
        private async Task<bool> InitializeTable(bool forceFilter)
        {
            SetupPopup();
            return await LoadGridData(forceFilter);
        }

        private void RefreshDisplay()
        {
            ContentGrid?.gridDataControl1.RefreshData();
        }

        private static void SetCaretToEnd(TextBox textBox)
        {
            textBox.CaretIndex = textBox.Text.Length;
        }

        private void FocusNext(bool focusNextControl)
        {
            if (focusNextControl)
                FiltertextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Whether the box offers its link to the chosen record (set by the detail view while the
        /// box has the focus).
        /// </summary>
        public bool ShowLinkButton { get; set; }
    }
}
