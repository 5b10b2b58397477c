/*
 * Lets a user build a list of mail recipients as chips in a wrap panel, followed by one text box
 * for typing the next address. Typed text, a chosen or double-clicked suggestion, or pasted
 * addresses become chips through ShowPerson. ShowPerson retires the current text box and appends a
 * fresh one after the new chip, so the text box stays the panel's last child. While the user
 * types, a 200 ms timer delays a lookup that asks two server data sources for up to five matches
 * each and lists them in a popup. Recipients are read back from the chips in panel order.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Logging.Utils;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMailBox : UserControl, IDisposable
    {
        /// <summary>
        /// The current free-entry text box. It is replaced on every added recipient, and the code
        /// that adds it always appends it as the last child of WrapPanelMain.
        /// </summary>
        private EmailTextBox textBoxFaux;

        /// <summary>
        /// Handed to each new EmailTextBox for its lookups; Dispose sets it to null.
        /// </summary>
        private IServerConnector connector;
        /// <summary>
        /// Builds a new list on each read, but the items are the same recipient objects the chips
        /// hold, so changing one (as LoadSaveRememberControlAndSaveNames does with Name) changes
        /// the chip's data.
        /// </summary>
        public List<VelrinexMailReceipent> Receipents
        {
            get
            {
                var result = new List<VelrinexMailReceipent>();
                // Walks the children in panel order and skips the text box, so the result keeps
                // the order in which chips were added.
                for (var i = 0; i < this.WrapPanelMain.Children.Count; i++)
                {
                    var token = WrapPanelMain.Children[i] as RecipientChip;
                    if (token != null)
                    {
                        result.Add((VelrinexMailReceipent)token.Data);
                    }
                }
                return result;
            }
        }


        /// <summary>
        /// The text box is created here before the control is loaded, so focusing it is left to the
        /// Loaded handler.
        /// </summary>
        public VelrinexEMailBox(IServerConnector connector)
        {
            InitializeComponent();

            this.connector = connector;
            this.CreateFreeTextBox(false);

            // Focus can only move once the control is in a loaded visual tree, hence the deferral
            // to Loaded.
            this.Loaded += VelrinexEMailBox_Loaded;
        }
        /// <summary>
        /// Only children that implement IDisposable are disposed, which here means the current text
        /// box; chips are plain borders and are left as they are.
        /// </summary>
        public void Dispose()
        {
            LogWriter.Trace(this, NameLookup.Get(79156), null, NameLookup.Get(18650));
            this.connector = null;

            var childCollection = this.WrapPanelMain.Children;

            foreach (var disposeable in childCollection)
            {
                if (disposeable is IDisposable d1)
                {
                    d1.Dispose();
                }
            }

            LogWriter.Trace(this, NameLookup.Get(79224), null, NameLookup.Get(18650));
        }

        void VelrinexEMailBox_Loaded(object sender, RoutedEventArgs e)
        {
            var textBox = this.textBoxFaux;
            if (textBox != null)
            {
                textBox.Focus();
            }
        }

        /// <summary>
        /// Each regex match on the input becomes a recipient holding only an address; names and
        /// other fields stay empty.
        /// </summary>
        public void SetEMails(string eMails)
        {
            var personArray = Regex.Matches(eMails, NameLookup.Get(79296));

            // ShowPerson runs once per match, so pasting three addresses adds three chips and
            // replaces the text box three times.
            foreach (var person in personArray.Cast<Match>().Select(m => new VelrinexMailReceipent() { EMail = m.Value }))
            {
                this.ShowPerson(person);
            }
        }
        public void SetEMails(List<VelrinexMailReceipent> persons)
        {
            foreach (var p in persons)
            {
                this.ShowPerson(p);
            }
        }

        /// <summary>
        /// Declared without a return value, so it hides the inherited UIElement.Focus for callers
        /// holding this type; it moves focus into the current text box.
        /// </summary>
        public void Focus()
        {
            if (this.textBoxFaux != null)
            {
                this.textBoxFaux.Focus();
            }
        }

        /// <summary>
        /// isCreate is false from the constructor, where focusing is deferred to Loaded, and true
        /// from ShowPerson, where the new box should take focus at once.
        /// </summary>
        private void CreateFreeTextBox(bool isCreate)
        {
            this.textBoxFaux = new EmailTextBox(this.connector, this);
            this.WrapPanelMain.Children.Add(textBoxFaux);
            if (isCreate)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Order matters: the old text box is removed and cleaned up before the chip is added, and
        /// a new box is appended after it. This keeps the text box last, and the cleanup stops the
        /// old box's timer and popup so a pending lookup cannot act on it.
        /// </summary>
        public void ShowPerson(VelrinexMailReceipent p)
        {
            var tokenBorder = new RecipientChip(this, p);
            if (this.textBoxFaux != null)
            {
                WrapPanelMain.Children.Remove(this.textBoxFaux);
                this.textBoxFaux.Cleanup();
            }
            // The 2-pixel margin spaces chips apart in the wrap panel.
            tokenBorder.Margin = new Thickness(2.0);

            WrapPanelMain.Children.Add(tokenBorder);

            this.CreateFreeTextBox(true);
        }
        /// <summary>
        /// Scans from the end, so it returns the most recently placed chip's recipient, or null
        /// when there are no chips; Backspace uses this to remove the last recipient.
        /// </summary>
        private VelrinexMailReceipent FindReceipent()
        {
            for (var iChild = this.WrapPanelMain.Children.Count - 1; iChild >= 0; iChild--)
            {
                var token = WrapPanelMain.Children[iChild] as RecipientChip;
                if (token != null)
                {
                    return (VelrinexMailReceipent)token.Data;
                }
            }

            return null;
        }
        /// <summary>
        /// Matches chips by reference to the recipient object, not by address. Only the first
        /// matching chip is removed, and the method returns right away. Focus moves to the text box
        /// only when a is null or no chip matched.
        /// </summary>
        private void RemovePerson(VelrinexMailReceipent a)
        {
            if (a != null)
            {
                var persons = this.WrapPanelMain.Children.OfType<RecipientChip>().Where(uie => uie.Data == (object)a);
                foreach (var p in persons)
                {
                    this.WrapPanelMain.Children.Remove(p);
                    return;
                }
            }

            this.Focus();
        }

        /// <summary>
        /// A rounded grey chip showing a recipient's address, with a small grey button in a
        /// 20-pixel right-hand column that removes the chip.
        /// </summary>
        private sealed class RecipientChip : Border
        {
            private readonly VelrinexEMailBox parent;
            /// <summary>
            /// Holds the recipient passed to the constructor; Receipents, FindReceipent and
            /// RemovePerson read it back from here.
            /// </summary>
            public readonly object Data;
            public RecipientChip(VelrinexEMailBox parent, VelrinexMailReceipent receipent)
            {
                Height = 28.0;
                this.parent = parent;
                this.Data = receipent;
                CornerRadius = new CornerRadius(6.0);
                Background = Brushes.LightGray;

                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20.0) });
                Child = grid;

                TextBlock tb = new TextBlock
                {
                    Text = receipent.EMail,
                    Margin = new Thickness(8.0, 4.0, 4.0, 4.0),
                    Foreground = Brushes.Black
                };
                grid.Children.Add(tb);

                Border lb = new Border();
                grid.Children.Add(lb);
                Grid.SetColumn(lb, 1);
                lb.Margin = new Thickness(2.0);
                lb.CornerRadius = new CornerRadius(2.0);
                // The click handler sits on the small inner border, so only that area removes the
                // chip.
                lb.MouseLeftButtonDown += RemoveButton_MouseLeftButtonDown;
                lb.Background = Brushes.Gray;
                lb.Width = 8.0;
                lb.Height = 8.0;

                TextBlock lt = new TextBlock
                {
                    FontSize = 8.0,
                    Text = NameLookup.Get(9214),
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(2.0, -3.0, 0.0, 0.0)
                };
                lb.Child = lt;
            }
            /// <summary>
            /// Marking the event handled stops the click from bubbling further up the tree after
            /// the chip has been removed.
            /// </summary>
            private void RemoveButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                this.parent.RemovePerson((VelrinexMailReceipent)this.Data);
                e.Handled = true;
            }
        }
        private partial class EmailTextBox : TextBox, IDisposable
        {
            /// <summary>
            /// Set while a lookup is awaiting the server, so a tick that fires in the meantime
            /// returns without starting a second, overlapping lookup.
            /// </summary>
            private bool isRefreshing;
            private IServerConnector connector;
            private VelrinexEMailBox parent;
            private ListBox listBox;
            private SuggestionPopup popup;
            /// <summary>
            /// Created on the first text change and reused; Cleanup unhooks it and sets it to null.
            /// </summary>
            private DispatcherTimer refreshTimer;
            /// <summary>
            /// Set by Cleanup so a tick still queued after this box has been replaced does nothing.
            /// </summary>
            private bool isCleanedUp;
            public EmailTextBox(IServerConnector connector, VelrinexEMailBox parent)
            {
                this.listBox = new ListBox();
                this.connector = connector;
                BorderThickness = new Thickness(0.0);
                Width = 200;
                Height = 28.0;
                VerticalAlignment = VerticalAlignment.Center;
                VerticalContentAlignment = VerticalAlignment.Center;
                this.parent = parent;
                // The item template is looked up by key in the parent control's resources, so the
                // parent must define it.
                this.listBox.ItemTemplate = (DataTemplate)parent.Resources[NameLookup.Get(211958)];
                this.listBox.Padding = new Thickness(0.0);
                this.listBox.Background = Brushes.White;

                this.PreviewKeyDown += EmailTextBox_PreviewKeyDown;
                this.TextChanged += EmailTextBox_TextChanged;
                this.LostFocus += EmailTextBox_LostFocus;
            }
            public void Dispose()
            {
                LogWriter.Trace(this, NameLookup.Get(211998), null, NameLookup.Get(18650));
                this.Cleanup();
                LogWriter.Trace(this, NameLookup.Get(212074), null, NameLookup.Get(18650));
            }
            /// <summary>
            /// The popup is created lazily on the first lookup and wraps this box's list box as its
            /// content.
            /// </summary>
            private void EnsurePopup()
            {
                if (popup == null)
                {
                    popup = new SuggestionPopup(this.listBox, this.parent);
                }
            }
            public void ClosePopup()
            {
                if (popup != null)
                {
                    if (popup.IsOpen)
                    {
                        popup.IsOpen = false;
                    }
                }
            }

            /// <summary>
            /// Leaving the box with non-blank text turns that text into a recipient chip as a raw
            /// address; ShowPerson then replaces this box with a new one. Errors are logged, not
            /// rethrown.
            /// </summary>
            private void EmailTextBox_LostFocus(object sender, RoutedEventArgs e)
            {
                try
                {
                    if (this.Text.Trim() != string.Empty)
                    {
                        var token = new VelrinexMailReceipent();
                        token.EMail = this.Text;
                        var box = this.parent;
                        if (box != null)
                        {
                            box.ShowPerson(token);
                        }
                    }
                    // Runs after ShowPerson as well, so the box is left empty either way.
                    this.Text = string.Empty;
                }
                catch (Exception ex)
                {
                    this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, NameLookup.Get(212154));
                }
            }
            /// <summary>
            /// Restarts the suggestion lookup when the text changes
            /// </summary>
            private void EmailTextBox_TextChanged(object sender, TextChangedEventArgs e)
            {
                this.RestartRefreshTimer();
            }

            /// <summary>
            /// Restarting on every keystroke means the lookup fires only after 200 ms without
            /// further typing. For example, typing "abc" quickly gives one lookup for "abc", not
            /// three.
            /// </summary>
            private void RestartRefreshTimer()
            {
                if (refreshTimer != null)
                {
                    refreshTimer.Stop();
                }
                else
                {
                    refreshTimer = new DispatcherTimer();
                    refreshTimer.Tick += TimerRefreshGrid_Tick;
                    refreshTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                }
                refreshTimer.Start();
            }

            /// <summary>
            /// The timer is stopped first so each burst of typing gives exactly one tick. A tick
            /// that arrives while a lookup is still awaiting returns at once, and since the timer
            /// is then stopped, newer text is looked up only after the next change.
            /// </summary>
            private async void TimerRefreshGrid_Tick(object sender, EventArgs e)
            {
                LogWriter.Debug(this, NameLookup.Get(235500), null, NameLookup.Get(195580));
                var timer = this.refreshTimer;
                if (timer != null)
                {
                    timer.Stop();
                }
                if (this.isRefreshing || this.isCleanedUp)
                {
                    LogWriter.Debug(this, NameLookup.Get(235866), null, NameLookup.Get(195580));
                    return;
                }
                LogWriter.Debug(this, NameLookup.Get(235604), null, NameLookup.Get(195580));
                this.isRefreshing = true;
                try
                {
                    try
                    {
                        // The list is cleared before the blank check, so blank text leaves an
                        // empty list and the finally block below closes the popup.
                        var myQry = this.Text.Trim();
                        this.listBox.Items.Clear();
                        if (myQry != string.Empty)
                        {
                            // Splitting on single spaces keeps empty parts, so "a  b" yields "a",
                            // "", "b".
                            string[] filterItems = myQry.Split(' ', StringSplitOptions.None);
                            var columns = new cFieldNames
                            {
                                NameLookup.Get(17076),
                                NameLookup.Get(176398),
                                NameLookup.Get(77228),
                                NameLookup.Get(231094),
                                NameLookup.Get(77248),
                                NameLookup.Get(204654),
                                NameLookup.Get(204746),
                                NameLookup.Get(204538)
                            };
                            var dataTable = new ServerConnectorDataTable(this.connector, NameLookup.Get(199140), columns);
                            var fullFilter = string.Empty;
                            var wordFilter = new cFilter();
                            // For each word, three Contains tests on the same three columns are
                            // added, each after the first joined with OR. The words are also
                            // gathered into fullFilter, which is trimmed afterwards.
                            foreach (var t in filterItems)
                            {
                                wordFilter.Comparisons.Add(new cFilterComparison(NameLookup.Get(176398), eFieldComparison.Contains, t.Trim()));
                                wordFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, NameLookup.Get(77228), eFieldComparison.Contains, t.Trim()));
                                wordFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, NameLookup.Get(231094), eFieldComparison.Contains, t.Trim()));
                                fullFilter = fullFilter + t.Trim() + NameLookup.Get(235730);
                            }
                            fullFilter = fullFilter.Trim();

                            // The combined filter nests the per-word group, adds a Contains test
                            // with an empty field name against the joined words, and requires the
                            // address column to be non-empty.
                            var filter = new cFilter();
                            filter.Comparisons.Add(new cFilterComparison(wordFilter));
                            filter.Comparisons.Add(new cFilterComparison(string.Empty, eFieldComparison.Contains, fullFilter));
                            filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(231094), eFieldComparison.IsNotEmpty, null));
                            // Each source is capped at five rows, so the list holds at most ten
                            // suggestions.
                            dataTable.MaxRecords = 5;
                            await dataTable.Open(filter, null);

                            foreach (var sourceRow in (IEnumerable<IDataRow>)dataTable.Rows)
                            {
                                var receipent = new VelrinexMailReceipent();
                                receipent.ObjectName = dataTable.ObjectName;
                                receipent.Name = sourceRow[NameLookup.Get(17076)].ToString();
                                receipent.Data = Convert.ToString(sourceRow[NameLookup.Get(176398)]);
                                receipent.Type = Convert.ToString(sourceRow[NameLookup.Get(77228)]);
                                receipent.EMail = Convert.ToString(sourceRow[NameLookup.Get(231094)]);
                                receipent.Color = Convert.ToString(sourceRow[NameLookup.Get(77248)]);
                                // The two contact-type columns are joined with a separator and
                                // trimmed, so an empty second column leaves no trailing separator.
                                receipent.KeyContactType = string.Concat(Convert.ToString(sourceRow[NameLookup.Get(204746)]), NameLookup.Get(5330), Convert.ToString(sourceRow[NameLookup.Get(204538)])).Trim();
                                this.listBox.Items.Add(receipent);
                            }

                            var secondSourceColumns = new cFieldNames
                            {
                                NameLookup.Get(17076),
                                NameLookup.Get(176398),
                                NameLookup.Get(77228),
                                NameLookup.Get(231094)
                            };
                            // The second source reuses the same filter but reads only four
                            // columns, so its recipients carry no colour or contact type.
                            dataTable = new ServerConnectorDataTable(this.connector, NameLookup.Get(8800), secondSourceColumns);
                            dataTable.MaxRecords = 5;
                            await dataTable.Open(filter, null);

                            // The query is deferred, so each row is checked against the list as
                            // the foreach below pulls it. A row is skipped when an item with the
                            // same data, type and address already exists, including items added
                            // earlier in this same loop.
                            var newRows = dataTable.Rows
                                .Select(row => new
                                {
                                    row,
                                    bFound = this.listBox.Items.Cast<VelrinexMailReceipent>().Any(p =>
                                        p.Data == row[NameLookup.Get(176398)].ToString() &&
                                        p.Type == row[NameLookup.Get(77228)].ToString() &&
                                        p.EMail == row[NameLookup.Get(231094)].ToString())
                                })
                                .Where(t => !t.bFound)
                                .Select(t => t.row);
                            foreach (var sourceRow in newRows)
                            {
                                var receipent = new VelrinexMailReceipent();
                                receipent.ObjectName = dataTable.ObjectName;
                                receipent.Name = Convert.ToString(sourceRow[NameLookup.Get(17076)]);
                                receipent.Data = Convert.ToString(sourceRow[NameLookup.Get(176398)]);
                                receipent.Type = Convert.ToString(sourceRow[NameLookup.Get(77228)]);
                                receipent.EMail = Convert.ToString(sourceRow[NameLookup.Get(231094)]);
                                this.listBox.Items.Add(receipent);
                            }

                            // Preselecting the first suggestion lets Enter take it without any
                            // arrow key.
                            if (this.listBox.Items.Count > 0)
                            {
                                this.listBox.SelectedIndex = 0;
                            }
                            // The popup opens only once and stays open while later lookups refill
                            // the same list box.
                            this.EnsurePopup();
                            if (!this.popup.IsOpen)
                            {
                                this.popup.Show(this);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, NameLookup.Get(195580));
                    }
                    finally
                    {
                        // Runs even after an error, so an empty result always closes the popup.
                        if (this.listBox.Items.Count == 0)
                        {
                            this.ClosePopup();
                        }
                    }
                }
                finally
                {
                    // Cleared in an outer finally so a failed lookup does not block later ones.
                    this.isRefreshing = false;
                    LogWriter.Debug(this, NameLookup.Get(235738), null, NameLookup.Get(195580));
                }
                LogWriter.Debug(this, NameLookup.Get(235866), null, NameLookup.Get(195580));
            }
            /// <summary>
            /// Only the exact Control modifier triggers the paste path, and any other modifier
            /// combination falls through unhandled. Plain keys handle Backspace, Enter, Up and
            /// Down.
            /// </summary>
            private void EmailTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    // Control+V on a blank box is taken over to split the clipboard text into
                    // address chips; when the box already has text, the normal paste runs instead.
                    if (e.Key == Key.V && this.Text.Trim() == string.Empty)
                    {
                        this.parent.SetEMails(Clipboard.GetText());
                        e.Handled = true;
                    }
                    return;
                }
                if (Keyboard.Modifiers != ModifierKeys.None)
                {
                    return;
                }

                var key = e.Key;
                // Backspace on an empty box removes the last chip; with text present it edits the
                // text as usual.
                if (key == Key.Back)
                {
                    if (this.Text == string.Empty)
                    {
                        this.parent.RemovePerson(this.parent.FindReceipent());
                        e.Handled = true;
                    }
                }
                else if (key == Key.Enter)
                {
                    // A selected suggestion takes priority over the typed text. The text is
                    // cleared before ShowPerson, so a LostFocus raised as this box is replaced
                    // finds nothing left to add a second time.
                    if (this.listBox.SelectedIndex >= 0)
                    {
                        this.Text = string.Empty;
                        var newRec = this.listBox.Items[this.listBox.SelectedIndex] as VelrinexMailReceipent;
                        this.parent.ShowPerson(newRec);
                        this.ClosePopup();
                    }
                    else if (this.Text.Trim() != string.Empty)
                    {
                        var myRec = new VelrinexMailReceipent();
                        myRec.EMail = this.Text;
                        this.Text = string.Empty;
                        this.parent.ShowPerson(myRec);
                    }
                    // Enter is always marked handled, even when nothing was added.
                    e.Handled = true;
                }
                else if (key == Key.Up)
                {
                    // Up stops at the first item rather than moving to -1.
                    if (this.listBox.SelectedIndex > 0)
                    {
                        this.listBox.SelectedIndex = this.listBox.SelectedIndex - 1;
                    }
                    e.Handled = true;
                }
                else if (key == Key.Down)
                {
                    if (this.listBox.SelectedIndex < this.listBox.Items.Count)
                    {
                        this.listBox.SelectedIndex = this.listBox.SelectedIndex + 1;
                    }
                    e.Handled = true;
                }
            }

            /// <summary>
            /// Called by ShowPerson when this box is retired, and by Dispose. After it runs, the
            /// flag and cleared timer stop any further lookup.
            /// </summary>
            internal void Cleanup()
            {
                LogWriter.Trace(this, NameLookup.Get(212202), null, NameLookup.Get(212296));
                isCleanedUp = true;
                if (refreshTimer != null)
                {
                    refreshTimer.Stop();
                    refreshTimer.Tick -= TimerRefreshGrid_Tick;
                    refreshTimer = null;
                }

                var p = popup;
                if (p != null)
                {
                    p.Cleanup();
                }
                parent = null;
                popup = null;
                listBox = null;
                refreshTimer = null;
                connector = null;
                LogWriter.Trace(this, NameLookup.Get(212314), null, NameLookup.Get(212296));
            }

            private partial class SuggestionPopup : NonTopmostPopup
            {
                /// <summary>
                /// Kept so a double-click can clear the current text box and add the chosen
                /// recipient to this control.
                /// </summary>
                private VelrinexEMailBox emailBox;
                private ListBox listBox;

                /// <summary>
                /// Shows the suggestion list of the box; a double-click on a suggestion adds it
                /// as a chip.
                /// </summary>
                public SuggestionPopup(ListBox listBox, VelrinexEMailBox emailBox)
                {
                    this.listBox = listBox;
                    this.emailBox = emailBox;
                    this.Child = listBox;
                    this.listBox.MouseDoubleClick += ListBox_MouseDoubleClick;
                }
                /// <summary>
                /// The hit test plus the ancestor search make sure the double-click landed on an
                /// actual item; clicks on empty list space or the scrollbar find no ListBoxItem and
                /// return.
                /// </summary>
                private void ListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
                {
                    var hitTestResult = VisualTreeHelper.HitTest(listBox, e.GetPosition(listBox));
                    if (hitTestResult == null)
                    {
                        return;
                    }

                    var listBoxItem = this.FindAncestor<ListBoxItem>(hitTestResult.VisualHit);
                    if (listBoxItem == null)
                    {
                        return;
                    }

                    // The text is cleared before ShowPerson, which replaces the text box, so the
                    // typed search text is not also added as a recipient when that box loses
                    // focus.
                    emailBox.textBoxFaux.Text = string.Empty;
                    listBox.SelectedItem = -1;
                    emailBox.ShowPerson(listBoxItem.Content as VelrinexMailReceipent);
                }
                /// <summary>
                /// Starts from the parent of current, not current itself, and climbs until a T is
                /// found or the root is passed, returning null in that case.
                /// </summary>
                public T FindAncestor<T>(DependencyObject current) where T : class
                {
                    var result = default(T);
                    var dependencyObject = VisualTreeHelper.GetParent(current);
                    if (dependencyObject is T)
                    {
                        result = dependencyObject as T;
                    }
                    else if (dependencyObject != null)
                    {
                        result = this.FindAncestor<T>(dependencyObject);
                    }
                    return result;
                }
                /// <summary>
                /// Focus is handed back to the text box after opening, so the user can keep typing
                /// while the suggestions show.
                /// </summary>
                public void Show(UIElement placementTarget)
                {
                    PlacementTarget = placementTarget;
                    IsOpen = true;
                    PlacementTarget.Focus();
                }
                /// <summary>
                /// Drops the references to the list box and owning control.
                /// </summary>
                public void Cleanup()
                {
                    LogWriter.Trace(this, NameLookup.Get(235084), null, NameLookup.Get(212296));
                    emailBox = null;
                    listBox = null;
                    LogWriter.Trace(this, NameLookup.Get(235186), null, NameLookup.Get(212296));
                }
                public void Dispose()
                {
                    LogWriter.Trace(this, NameLookup.Get(235292), null, NameLookup.Get(18650));
                    this.Cleanup();
                    LogWriter.Trace(this, NameLookup.Get(235394), null, NameLookup.Get(18650));
                }
            }
        }

        /// <summary>
        /// Remembers the box's named text boxes (RememberControl) and the names of its recipients:
        /// a recipient without a name gets the one remembered for its address, a named one is
        /// remembered for its address.
        /// </summary>
        public void LoadSaveRememberControlAndSaveNames()
        {
            // RememberControl.LoadSave runs on this control before the names are handled.
            RememberControl.LoadSave(this);
            // Each recipient is the object held by its chip, so a name loaded here is kept on that
            // chip's recipient.
            foreach (var receipent in Receipents)
            {
                if (string.IsNullOrWhiteSpace(receipent.Name))
                {
                    receipent.Name = RememberControl.LoadName(receipent.EMail);
                }
                else
                {
                    RememberControl.SaveName(receipent.EMail, receipent.Name);
                }
            }
        }
    }
}
