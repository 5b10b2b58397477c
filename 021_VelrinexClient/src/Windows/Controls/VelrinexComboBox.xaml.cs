/*
 * A text box with a drop-down list box, offered as a combo box. It works in two modes chosen by
 * Editable. In editable mode each text change reloads matching rows from the server through
 * LoadRecords. Otherwise typing selects the first loaded item whose display text starts with the
 * typed text, by prefix. Two flags, _FilterTextBoxLoaded and _ListBoxLoaded, are lowered around
 * changes made by code so that the text and selection handlers do not feed back into each other.
 * The popup is created lazily by CreatePopup and wraps the list box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;


namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexComboBox.xaml
    /// </summary>
    public partial class VelrinexComboBox : System.Windows.Controls.UserControl
    {
        #region Fields
        /// <summary>
        /// When false, text changes made by code still set IsChanged but neither raise TextChanged
        /// nor start filtering or reloading; each setter lowers it in a try and restores it in
        /// finally.
        /// </summary>
        private bool _FilterTextBoxLoaded = false;
        /// <summary>
        /// When false, list selection changes neither rewrite the text box nor raise
        /// SelectionChanged; lowered while code replaces items or sets the selection.
        /// </summary>
        private bool _ListBoxLoaded = false;
        bool _Editable;
        /// <summary>
        /// Last text-change arguments seen, reused by ShowActiveItem to raise TextChanged itself
        /// because it changes the text with the flag lowered; null until the first text change.
        /// </summary>
        System.Windows.Controls.TextChangedEventArgs _TextArg;
        System.Windows.Controls.ListBox list;
        private DropdownPopup _Popup;
        private bool _HandleReturn = true;
        private bool _IsChanged = false;
        #endregion

        #region Public
        /// <summary>
        /// Hides the inherited property and forwards only to the text box.
        /// </summary>
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                return FiltertextBox.Foreground;
            }
            set
            {
                FiltertextBox.Foreground = value;
            }
        }


        public bool HandleReturn
        {
            get
            {
                return _HandleReturn;
            }
            set
            {
                _HandleReturn = value;
            }
        }

        /// <summary>
        /// Applied to the text box, the control itself and the main grid, but read back from the
        /// text box alone.
        /// </summary>
        public System.Windows.Media.Brush Background
        {
            get
            {
                return FiltertextBox.Background;
            }
            set
            {
                FiltertextBox.Background = value;
                base.Background = value;
                MainGrid.Background = value;
            }
        }

        public System.Windows.Visibility FilterButtonVisibility
        {
            get
            {
                return FilterButtonNew.Visibility;
            }
            set
            {
                FilterButtonNew.Visibility = value;
            }
        }            

        /// <summary>
        /// Replacing the items with the flag lowered keeps any resulting selection change from
        /// rewriting the text or raising SelectionChanged.
        /// </summary>
        public System.Collections.IEnumerable ItemsSource
        {
            get
            {
                return list.ItemsSource;
            }
            set
            {
                try
                {
                    _ListBoxLoaded = false;
                    list.ItemsSource = value;
                }
                finally
                {
                    _ListBoxLoaded = true;
                }

            }
        }

        /// <summary>
        /// Reads as false and ignores writes while the text box does not exist.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if (FiltertextBox == null)
                {
                    return false;
                }

                return FiltertextBox.IsReadOnly;
            }
            set
            {
                if (FiltertextBox != null)
                {
                    FiltertextBox.IsReadOnly = value;
                }
            }
        }

        /// <summary>
        /// Selects server reloading (true) or local prefix filtering (false); setting true also
        /// bottom-aligns the content, and setting false does not undo that.
        /// </summary>
        public bool Editable
        {
            get
            {
                return _Editable;
            }
            set
            {
                _Editable = value;
                if (value)
                {
                   this.VerticalContentAlignment = System.Windows.VerticalAlignment.Bottom;
                }
            }
        }

        public string DisplayMemberPath
        {
            get
            {
                return list.DisplayMemberPath;
            }
            set
            {
                list.DisplayMemberPath = value;
            }
        }

        public string SelectedValuePath
        {
            get
            {
                return list.SelectedValuePath;
            }
            set
            {
                list.SelectedValuePath = value;
            }
        }

        /// <summary>
        /// Setting the text lowers _FilterTextBoxLoaded, so a value set by code raises no
        /// TextChanged and starts no filtering, though IsChanged still becomes true.
        /// </summary>
        public string Text
        {
            get
            {
                if (FiltertextBox == null)
                {
                    return string.Empty;
                }
                return FiltertextBox.Text;
            }
            set
            {
                if (FiltertextBox == null)
                {
                    return;
                }
                try
                {
                    _FilterTextBoxLoaded = false;
                    FiltertextBox.Text = value;
                }
                finally
                {
                    _FilterTextBoxLoaded = true;
                }
            }
        }

        public bool IsChanged
        {
            get
            {
                return _IsChanged;
            }
            set
            {
                _IsChanged = value;
            }
        }

        public Common.DataLayer.ServerClasses.IServerConnector Connector { get; set; }
        public string DatabaseObjectName { get; set; }

        public event EventHandler AfterClosePopup;
        public event System.Windows.RoutedEventHandler LoadedAll;
        public event System.Windows.Controls.SelectionChangedEventHandler SelectionChanged;
        public event System.Windows.Controls.TextChangedEventHandler TextChanged;
        public event System.Windows.RoutedEventHandler MouseDoubleClick;
        public event System.Windows.RoutedEventHandler GotKeyboardFocus;
        public event System.Windows.RoutedEventHandler PreviewMouseLeftButtonDown;
        #endregion

        /// <summary>
        /// False as well when no popup has been created yet.
        /// </summary>
        public bool PopupIsOpen
        {
            get
            {
                if (_Popup != null && _Popup.IsOpen)
                {
                    return true;
                }

                return false;
            }
        }

        public int MaxLength
        {
            get
            {
                return FiltertextBox.MaxLength;
            }
            set
            {
                FiltertextBox.MaxLength = value;
            }
        }

        /// <summary>
        /// Focusability of the control follows the text box's tab stop so that tabbing skips both
        /// together; the Loaded handler syncs it again.
        /// </summary>
        public bool IsTabStop
        {
            get
            {
                return FiltertextBox.IsTabStop;
            }
            set
            {
                if (FiltertextBox != null)
                {
                    FiltertextBox.IsTabStop = value;
                    this.Focusable = FiltertextBox.IsTabStop;
                }
            }
        }

        public int TabIndex
        {
            get
            {
                return FiltertextBox.TabIndex;
            }
            set
            {
                if (FiltertextBox != null)
                {
                    FiltertextBox.TabIndex = value;
                }
            }
        }

        /// <summary>
        /// The selection is set with the list flag lowered so List_SelectionChanged is skipped and
        /// SelectionChanged is not raised; ShowActiveItem then copies the item's display text into
        /// the box directly.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return list.SelectedValue;
            }
            set
            {
                try
                {
                    _ListBoxLoaded = false;
                    list.SelectedValue = value;
                    ShowActiveItem();
                }
                finally 
                {
                    _ListBoxLoaded = true;
                }
            }
        }

        public VelrinexComboBox()
        {
            _FilterTextBoxLoaded = true;
            _ListBoxLoaded = true;

            // The list exists before InitializeComponent so that the properties forwarding to it
            // have a target from the start.
            list = new System.Windows.Controls.ListBox();
            _HandleReturn = true;
            InitializeComponent();

            FiltertextBox.KeyDown += ComboBox_KeyDown;
            FiltertextBox.KeyUp += FiltertextBox_KeyUp;
            FiltertextBox.TextChanged += FiltertextBox_TextChanged;
            FiltertextBox.GotFocus += FiltertextBox_GotFocus;
            FiltertextBox.LostFocus += FiltertextBox_LostFocus;

            ClearValue.MouseLeftButtonDown += ClearValue_MouseDown;

            FilterButtonNew.MouseDown += ButtonNew_MouseDown;
            FilterButtonNew.Cursor = System.Windows.Input.Cursors.Hand;

            this.Loaded += VelrinexComboBox_Loaded;
        }

        /// <summary>
        /// Opens the drop-down when it is closed: editable mode reloads from the server, the other
        /// mode filters the loaded items against the current text. The click is marked handled even
        /// after an error.
        /// </summary>
        private async void ButtonNew_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                CreatePopup();
                if (!_Popup.IsOpen)
                {
                    if (Editable)
                    {
                        await ReloadRecords();
                    }
                    else
                    {
                        StartFiltering();
                    }
                }
            }
            catch (Exception ex)
            {
                VelrinexMessageBox.Show(System.Windows.Window.GetWindow(this), ResourceHelper.ReadResourceString(183452), ex, null);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Clearing the value leaves no selected item, so ShowActiveItem empties the text.
        /// </summary>
        private void ClearValue_MouseDown(object a, System.Windows.Input.MouseButtonEventArgs b)
        {
            this.SelectedValue = null;
        }

        /// <summary>
        /// The list is released before the text is cleared; the Text setter lowers the flag, so the
        /// text-change handler does not filter against the missing list.
        /// </summary>
        public void Dispose()
        {
            if (_Popup != null)
            {
                _Popup.Dispose();                
            }
            _Popup = null;
            this.list = null;

            this.Text = string.Empty;
        }

        public void SetWidthAuto()
        {
            ColDefTextBox.Width = System.Windows.GridLength.Auto;
            ColDefTextBox.MinWidth = 30;
        }

        /// <summary>
        /// In non-editable mode the box starts out showing the display text of the item already
        /// selected.
        /// </summary>
        private void VelrinexComboBox_Loaded(object a, System.Windows.RoutedEventArgs b)
        {
            this.Focusable = FiltertextBox.IsTabStop;
            if (!Editable)
            {
                ShowActiveItem();
            }
        }

        /// <summary>
        /// Writes the selected item's display text into the box and keeps the typed part. The caret
        /// position from before the write becomes the selection start, and the rest is highlighted.
        /// Example: after typing "ab" with the caret at 2, selecting "Abcdef" gives text "Abcdef"
        /// with start 2 and length 4, so further typing replaces the suggested tail. The display
        /// value is read by reflection from a property named by DisplayMemberPath.
        /// </summary>
        void ShowActiveItem()
        {
            try
            {
                _FilterTextBoxLoaded = false;
                if (FiltertextBox is null)
                {
                    return;
                }

                int selectionStart = FiltertextBox.SelectionStart;
                object selectedItem = this.list.SelectedItem;
                // With no selection the text is emptied and TextChanged is not raised.
                if (selectedItem == null)
                {
                    FiltertextBox.Text = string.Empty;
                    return;
                }

                FiltertextBox.Text = selectedItem.GetType().GetProperty(this.list.DisplayMemberPath).GetValue(selectedItem, null).ToString();
                TextChanged?.Invoke(this, _TextArg);
                FiltertextBox.SelectionStart = selectionStart;

                // Only when the text runs past the old caret is the remainder highlighted; a
                // shorter text leaves the selection length as it is.
                if (FiltertextBox != null && FiltertextBox.Text.Length - selectionStart > 0)
                {
                    FiltertextBox.SelectionLength = FiltertextBox.Text.Length - selectionStart;
                }
            }

            catch (Exception e)
            {
                VelrinexMessageBox.Show(System.Windows.Window.GetWindow(this), ResourceHelper.ReadResourceString(46290), e, null);
            }
            finally
            {
                _FilterTextBoxLoaded = true;
            }            
        }

        /// <summary>
        /// On leaving the box, non-editable mode drops partially typed text in favour of the
        /// selected item's text, while editable mode keeps what was typed. AfterClosePopup is
        /// raised on every focus loss, whether or not a popup was open.
        /// </summary>
        private void FiltertextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                FiltertextBox.Cursor = System.Windows.Input.Cursors.Arrow;

                // Taken before ShowActiveItem and ClosePopup run, and put back if it was true, so
                // closing cannot leave a pending change unflagged.
                bool isChanged = this.IsChanged;
                if (!Editable)
                {
                    ShowActiveItem();
                }

                this.Focusable = this.FiltertextBox.IsTabStop;
                ClosePopup();

                if (isChanged)
                {
                    this.IsChanged = true;
                }

                AfterClosePopup?.Invoke(this, EventArgs.Empty);

                ClearValue.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception f)
            {
                VelrinexMessageBox.Show(System.Windows.Window.GetWindow(this), ResourceHelper.ReadResourceString(46322), f, null);
            }
        }

        /// <summary>
        /// The clear button appears only while a value is selected; LostFocus hides it again.
        /// </summary>
        private void FiltertextBox_GotFocus(object a, System.Windows.RoutedEventArgs b)
        {
            this.Focusable = true;
            FiltertextBox.BorderBrush = System.Windows.SystemColors.HighlightBrush;
            FiltertextBox.Cursor = System.Windows.Input.Cursors.IBeam;
            FiltertextBox.SelectAll();

            if (SelectedValue != null)
            {
                ClearValue.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs on every key press and click, so the early return is what keeps the list handlers
        /// from being attached more than once.
        /// </summary>
        private void CreatePopup()
        {
            if (_Popup != null)
            {
                return;
            }
            _Popup = new DropdownPopup(list);
            list.SelectionChanged += List_SelectionChanged;
            list.MouseLeftButtonUp += List_MouseUp;
        }

        /// <summary>
        /// A click both commits the item to the text and closes the drop-down.
        /// </summary>
        private void List_MouseUp(object a, System.Windows.Input.MouseButtonEventArgs b)
        {
            ShowActiveItem();
            ClosePopup();
        }

        /// <summary>
        /// Selection changes made by code with the flag lowered stop here; user-driven changes
        /// update the text and are forwarded.
        /// </summary>
        private void List_SelectionChanged(object a, System.Windows.Controls.SelectionChangedEventArgs b)
        {
            if (_ListBoxLoaded)
            {
                ShowActiveItem();
                SelectionChanged?.Invoke(this, b);
            }
        }

        /// <summary>
        /// Down, Up and Enter are caught in the tunnelling phase, before the text box's own
        /// handling such as caret movement sees them. When the popup is closed, ComboBox_KeyDown
        /// leaves them unhandled and normal processing continues.
        /// </summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.None &&
                (e.Key == System.Windows.Input.Key.Down || e.Key == System.Windows.Input.Key.Up || e.Key == System.Windows.Input.Key.Enter))
            {
                ComboBox_KeyDown(FiltertextBox, e);
                if (e.Handled)
                {
                    return;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        public System.Windows.Controls.TextBox GetTextBox()
        {
            return FiltertextBox;
        }

        /// <summary>
        /// A Back press while the popup is open is applied by ComboBox_KeyDown with the text flag
        /// lowered, so no reload happens then; in editable mode the reload is done here on key
        /// release.
        /// </summary>
        private async void FiltertextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == System.Windows.Input.Key.Back && Editable)
                {
                    await ReloadRecords();
                }
            }
            catch (Exception ex)
            {
                VelrinexMessageBox.Show(System.Windows.Window.GetWindow(this), ResourceHelper.ReadResourceString(183494), ex, null);
            }
        }

        /// <summary>
        /// Arguments and IsChanged are recorded for every change, including changes made by code;
        /// events and filtering only happen for user edits.
        /// </summary>
        private async void FiltertextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                _TextArg = e;
                IsChanged = true;
                if (_FilterTextBoxLoaded)
                {
                    TextChanged?.Invoke(this, e);
                    if (!Editable)
                    {
                        StartFiltering();
                    }
                    else
                    {
                        await ReloadRecords();
                    }
                }
            }
            catch (Exception ex)
            {
                VelrinexMessageBox.Show(System.Windows.Window.GetWindow(this), ResourceHelper.ReadResourceString(183536), ex, null);
            }
        }

        /// <summary>
        /// Builds the item list from the server. Connector and DatabaseObjectName must be set
        /// first. The key column name is read from resources; it is used both as the sort field
        /// and, in editable mode, as the filter field. Each row becomes one cField built from that
        /// column's value.
        /// </summary>
        public async Task LoadRecords()
        {
            string keyColumn = ResourceHelper.ReadResourceString(6404);

            cFilter filter = null;
            cOrderBy orderBy = new cOrderBy();
            orderBy.OrderByFields.Add(new cOrderByField(keyColumn, true));

            if (Editable)
            {
                string filterText = FiltertextBox.Text.Trim();
                filter = new cFilter();
                // In editable mode the server filters on the trimmed typed text with a Like
                // comparison (Contains, as the Lua bridge maps "Like"); the text is passed as it stands.
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, keyColumn, eFieldComparison.Contains, filterText));
            }

            ServerConnectorDataTable table = new ServerConnectorDataTable(Connector, DatabaseObjectName);
            await table.Open(filter, orderBy, null);

            List<cField> fields = new List<cField>();
            fields.AddRange(table.Rows.Select(row => new cField(row[keyColumn].ToString())));
            // The list displays by the key column; ShowActiveItem and StartFiltering read items
            // through this path.
            DisplayMemberPath = keyColumn;

            // Replacing the items with the flag lowered stops any resulting selection change from
            // overwriting the text the user is typing.
            _ListBoxLoaded = false;
            try
            {
                list.ItemsSource = fields;
            }
            finally
            {
                _ListBoxLoaded = true;
            }
        }

        /// <summary>
        /// Editable mode refetches on every call, and the other mode loads only once when no items
        /// exist yet. When the popup is already open, the reloaded items are all that changes.
        /// </summary>
        private async Task ReloadRecords()
        {
            if (Editable || list.ItemsSource == null)
            {
                await LoadRecords();
            }

            CreatePopup();
            if (_Popup.IsOpen)
            {
                return;
            }

            // The selection is reset with the list flag lowered so that the reset neither rewrites
            // the typed text nor raises SelectionChanged; Show may then select an item whose name
            // equals the text exactly.
            if (_ListBoxLoaded)
            {
                _ListBoxLoaded = false;
                try
                {
                    _Popup.SelectedIndex = -1;
                    IsChanged = false;
                    _Popup.Show(FiltertextBox);
                }
                finally
                {
                    _ListBoxLoaded = true;
                }
            }
            else
            {
                _Popup.SelectedIndex = -1;
                IsChanged = false;
                _Popup.Show(FiltertextBox);
            }
        }

        /// <summary>
        /// Selects the first item whose display text starts with the typed text, ignoring case.
        /// Example: for "ab" over "Apple", "Abc", "Absent", "Apple" fails with "ap" and "Abc"
        /// matches at index 1. With no match the selection is left as it was.
        /// </summary>
        private void StartFiltering()
        {
            CreatePopup();
            if (!_Popup.IsOpen)
            {
                _Popup.Show(FiltertextBox);
                IsChanged = false;
            }

            // The length check comes before Substring, so a typed text longer than an item's text
            // cannot throw.
            for (int index = 0; index < list.Items.Count; index++)
            {
                object item = list.Items[index];
                string itemText = item.GetType().GetProperty(list.DisplayMemberPath).GetValue(item, null).ToString();
                if (itemText.Length >= FiltertextBox.Text.Length &&
                    itemText.ToLower().Substring(0, FiltertextBox.Text.Length) == FiltertextBox.Text.ToLower())
                {
                    list.SelectedIndex = index;
                    ShowActiveItem();
                    return;
                }
            }
        }

        /// <summary>
        /// Closing in non-editable mode also snaps the text back to the selected item; a popup
        /// never created counts as closed.
        /// </summary>
        public void ClosePopup()
        {
            if (_Popup == null)
            {
                return;
            }

            if (_Popup.IsOpen)
            {
                _Popup.IsOpen = false;
                if (!Editable)
                {
                    ShowActiveItem();
                }
            }
        }

        /// <summary>
        /// Acts only when nothing has handled the key yet, no modifier is held and the popup is
        /// open; otherwise the key passes through.
        /// </summary>
        private void ComboBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            CreatePopup();
            if (e.Handled)
            {
                return;
            }

            if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.None)
            {
                return;
            }

            if (!_Popup.IsOpen)
            {
                return;
            }

            switch (e.Key)
            {
                // Backspace removes the selection or the character before the caret with the text
                // flag lowered, so the list is not refiltered; emptying the text clears the
                // selection.
                case System.Windows.Input.Key.Back:
                    try
                    {
                        _FilterTextBoxLoaded = false;
                        if (FiltertextBox.SelectedText.Length != 0)
                        {
                            FiltertextBox.SelectedText = string.Empty;
                        }
                        else if (FiltertextBox.SelectionStart > 0)
                        {
                            FiltertextBox.SelectionStart = FiltertextBox.SelectionStart - 1;
                            FiltertextBox.SelectionLength = 1;
                            FiltertextBox.SelectedText = string.Empty;
                        }

                        if (FiltertextBox.Text.Length == 0)
                        {
                            list.SelectedIndex = -1;
                        }
                    }
                    finally
                    {
                        _FilterTextBoxLoaded = true;
                        e.Handled = true;
                    }
                    break;

                // Enter closes the drop-down only when HandleReturn is true and is never marked
                // handled, so it continues to other handlers.
                case System.Windows.Input.Key.Enter:
                    if (HandleReturn)
                    {
                        _Popup.IsOpen = false;
                    }
                    FiltertextBox?.SelectAll();
                    break;

                case System.Windows.Input.Key.Escape:
                    _Popup.IsOpen = false;
                    e.Handled = true;
                    break;

                // Stops at the first item; from no selection (-1) the index stays -1.
                case System.Windows.Input.Key.Up:
                    if (list.SelectedIndex > 0)
                    {
                        list.SelectedIndex = list.SelectedIndex - 1;
                    }
                    e.Handled = true;
                    break;

                // Stops at the last item. Example: with 3 items and index 2, 2 < 2 fails and the
                // index stays 2; from -1 it moves to 0.
                case System.Windows.Input.Key.Down:
                    if (list.SelectedIndex < list.Items.Count - 1)
                    {
                        list.SelectedIndex = list.SelectedIndex + 1;
                    }
                    e.Handled = true;
                    break;

                // Only highlighted text is removed; with an empty selection the text is unchanged
                // but the key is still marked handled.
                case System.Windows.Input.Key.Delete:
                    try
                    {
                        _FilterTextBoxLoaded = false;
                        FiltertextBox.SelectedText = string.Empty;
                        if (FiltertextBox.Text.Length == 0)
                        {
                            list.SelectedIndex = -1;
                        }
                    }
                    finally
                    {
                        _FilterTextBoxLoaded = true;
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the inherited Focus so that focus lands in the text box whenever it exists.
        /// </summary>
        public new void Focus()
        {
            if (FiltertextBox != null)
            {
                FiltertextBox.Focus();
            }
            else
            {
                base.Focus();
            }
        }

        public void SelectAll()
        {
            FiltertextBox?.SelectAll();
        }

        /// <summary>
        /// The only effect is closing an existing popup.
        /// </summary>
        public void SetValue(object value)
        {
            if (_Popup != null)
            {
                _Popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Passes the text box's event on to subscribers with the text box as sender, as do the two
        /// forwarders below.
        /// </summary>
        private void FiltertextBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            GotKeyboardFocus?.Invoke(sender, e);
        }

        private void FiltertextBox_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            PreviewMouseLeftButtonDown?.Invoke(sender, e);
        }

        private void FiltertextBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MouseDoubleClick?.Invoke(sender, e);
        }

        /// <summary>
        /// Popup whose content is the control's list box. _PlacementTarget holds that list box, not
        /// the anchor element. The inherited PlacementTarget is set separately by Show.
        /// </summary>
        private class DropdownPopup : System.Windows.Controls.Primitives.Popup
        {
            #region Fields
            private object _PlacementTarget;
            #endregion

            #region Public
            /// <summary>
            /// StaysOpen is raised only while the selection changes, so that the change cannot
            /// close the popup; afterwards it closes on outside clicks again.
            /// </summary>
            public int SelectedIndex
            {
                get { return ((System.Windows.Controls.ListBox)this._PlacementTarget).SelectedIndex; }
                set
                {
                    this.StaysOpen = true;
                    try
                    {
                        ((System.Windows.Controls.ListBox)this._PlacementTarget).SelectedIndex = value;
                    }
                    finally
                    {
                        this.StaysOpen = false;
                    }
                }
            }
            #endregion
            public DropdownPopup(System.Windows.Controls.ListBox obj)
            {
                _PlacementTarget = obj;
                AllowsTransparency = false;
                Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                IsOpen = false;
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                Child = (System.Windows.UIElement)_PlacementTarget;
                StaysOpen = false;
            }

            public void Dispose()
            {
                _PlacementTarget = null;
            }

            /// <summary>
            /// Anchors below the given element, opens, and gives the element focus back so typing
            /// continues there. When the anchor is a text box, the first cField whose Name equals
            /// its text, compared case-sensitively, becomes the selection.
            /// </summary>
            public void Show(System.Windows.UIElement placementTarget)
            {
                PlacementTarget = placementTarget;
                IsOpen = true;
                PlacementTarget.Focus();

                var textBox = placementTarget as System.Windows.Controls.TextBox;
                if (textBox == null)
                {
                    return;
                }

                int index = 0;
                foreach (object item in ((System.Windows.Controls.ListBox)this._PlacementTarget).Items)
                {
                    if (item is Velrinex.Database.cField field && field.Name == textBox.Text)
                    {
                        ((System.Windows.Controls.ListBox)this._PlacementTarget).SelectedIndex = index;
                        return;
                    }
                    ++index;
                }
            }
        }
    }
}
