/*
 * Shows a filterable completion list in a popup over a text box and writes the chosen entry back
 * into that box. The caller sets BeginCaretIndex and calls ShowPopup or ShowPopupWithoutFilter.
 * From then on, the text between that index and the caret is the filter, applied through the
 * list's ICollectionView so only entries starting with it stay visible. Key handlers on the text
 * box move the selection, and Enter or a mouse press on the list raises SelectItem. A handler for
 * SelectItem would typically call SetText to replace the typed fragment. Escape closes the popup
 * and raises ClosePopup. When a FilterTextChanged subscriber exists, refiltering on typing is left
 * to that subscriber instead of being done internally.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Popup wrapping a ListBox. Most public properties forward straight to the list, so reads and
    /// writes act on the list's own state.
    /// </summary>
    public class PopupIntellisense : Popup
    {
        private readonly ListBox listBox;

        private readonly TextBox richTextBox;

        /// <summary>
        /// True when the completion began at a period. GetFilterText then includes the character
        /// just before BeginCaretIndex, and ShowPopup offsets differently.
        /// </summary>
        private bool beginIsOemPeriod;

        /// <summary>
        /// Guard flag. While false, OnRichTextBoxTextChanged returns at once, which stops re-entry
        /// while a filter pass is running.
        /// </summary>
        private bool handleTextChanged;

        /// <summary>
        /// Start of the typed fragment in the text box. At -1 or below, GetFilterText yields an
        /// empty filter.
        /// </summary>
        private int beginCaretIndex;

        private SelectItemEventHandler selectItem;

        private SelectionChangedEventHandler selectionChanged;

        private ClosePopupEventHandler closePopup;

        private EventHandler filterTextChanged;

        public IEnumerable ItemsSource
        {
            get => this.listBox.ItemsSource;
            set => this.listBox.ItemsSource = value;
        }

        public ItemCollection Items
        {
            get => this.listBox.Items;
        }

        /// <summary>
        /// Must be set before ShowPopup or SetText, since both read it against the text box's
        /// current CaretIndex.
        /// </summary>
        public int BeginCaretIndex
        {
            get => this.beginCaretIndex;
            set => this.beginCaretIndex = value;
        }

        public int SelectedIndex
        {
            get => this.listBox.SelectedIndex;
            set => this.listBox.SelectedIndex = value;
        }

        public DataTemplate ItemTemplate
        {
            get => this.listBox.ItemTemplate;
            set => this.listBox.ItemTemplate = value;
        }

        public object SelectedItem
        {
            get => this.listBox.SelectedItem;
            set => this.listBox.SelectedItem = value;
        }

        /// <summary>
        /// Each event accessor swaps the delegate in with Interlocked.CompareExchange and retries
        /// if another thread replaced the field between the read and the swap, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event SelectItemEventHandler SelectItem
        {
            add
            {
                SelectItemEventHandler handler2;
                SelectItemEventHandler selectItem = this.selectItem;
                do
                {
                    handler2 = selectItem;
                    SelectItemEventHandler handler3 = (SelectItemEventHandler)Delegate.Combine(handler2, value);
                    selectItem = Interlocked.CompareExchange<SelectItemEventHandler>(ref this.selectItem, handler3, handler2);
                }
                while (selectItem != handler2);
            }

            remove
            {
                SelectItemEventHandler handler2;
                SelectItemEventHandler selectItem = this.selectItem;
                do
                {
                    handler2 = selectItem;
                    SelectItemEventHandler handler3 = (SelectItemEventHandler)Delegate.Remove(handler2, value);
                    selectItem = Interlocked.CompareExchange<SelectItemEventHandler>(ref this.selectItem, handler3, handler2);
                }
                while (selectItem != handler2);
            }
        }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add
            {
                SelectionChangedEventHandler handler2;
                SelectionChangedEventHandler selectionChanged = this.selectionChanged;
                do
                {
                    handler2 = selectionChanged;
                    SelectionChangedEventHandler handler3 = (SelectionChangedEventHandler)Delegate.Combine(handler2, value);
                    selectionChanged = Interlocked.CompareExchange<SelectionChangedEventHandler>(ref this.selectionChanged, handler3, handler2);
                }
                while (selectionChanged != handler2);
            }

            remove
            {
                SelectionChangedEventHandler handler2;
                SelectionChangedEventHandler selectionChanged = this.selectionChanged;
                do
                {
                    handler2 = selectionChanged;
                    SelectionChangedEventHandler handler3 = (SelectionChangedEventHandler)Delegate.Remove(handler2, value);
                    selectionChanged = Interlocked.CompareExchange<SelectionChangedEventHandler>(ref this.selectionChanged, handler3, handler2);
                }
                while (selectionChanged != handler2);
            }
        }

        public event ClosePopupEventHandler ClosePopup
        {
            add
            {
                ClosePopupEventHandler handler2;
                ClosePopupEventHandler closePopup = this.closePopup;
                do
                {
                    handler2 = closePopup;
                    ClosePopupEventHandler handler3 = (ClosePopupEventHandler)Delegate.Combine(handler2, value);
                    closePopup = Interlocked.CompareExchange<ClosePopupEventHandler>(ref this.closePopup, handler3, handler2);
                }
                while (closePopup != handler2);
            }

            remove
            {
                ClosePopupEventHandler handler2;
                ClosePopupEventHandler closePopup = this.closePopup;
                do
                {
                    handler2 = closePopup;
                    ClosePopupEventHandler handler3 = (ClosePopupEventHandler)Delegate.Remove(handler2, value);
                    closePopup = Interlocked.CompareExchange<ClosePopupEventHandler>(ref this.closePopup, handler3, handler2);
                }
                while (closePopup != handler2);
            }
        }

        public event EventHandler FilterTextChanged
        {
            add
            {
                EventHandler handler2;
                EventHandler filterTextChanged = this.filterTextChanged;
                do
                {
                    handler2 = filterTextChanged;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    filterTextChanged = Interlocked.CompareExchange<EventHandler>(ref this.filterTextChanged, handler3, handler2);
                }
                while (filterTextChanged != handler2);
            }

            remove
            {
                EventHandler handler2;
                EventHandler filterTextChanged = this.filterTextChanged;
                do
                {
                    handler2 = filterTextChanged;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    filterTextChanged = Interlocked.CompareExchange<EventHandler>(ref this.filterTextChanged, handler3, handler2);
                }
                while (filterTextChanged != handler2);
            }
        }

        /// <summary>
        /// Returns the filter fragment, or an empty string when there is no text box, no valid
        /// start index, or the caret sits before the start.
        /// </summary>
        private string GetFilterText()
        {
            string str = string.Empty;
            if (this.richTextBox == null)
            {
                str = string.Empty;
            }
            else if (this.beginIsOemPeriod)
            {
                // Period case, e.g. Text "obj.Na", BeginCaretIndex 4, CaretIndex 6: Substring(3,
                // 3) gives ".Na". With the caret equal to the start, it yields just ".".
                if ((this.BeginCaretIndex > -1) && (this.richTextBox.CaretIndex >= this.BeginCaretIndex))
                {
                    str = this.richTextBox.Text.Substring(this.BeginCaretIndex - 1, (this.richTextBox.CaretIndex - this.BeginCaretIndex) + 1);
                }
            }
            else if ((this.BeginCaretIndex > -1) && (this.richTextBox.CaretIndex > this.BeginCaretIndex))
            {
                string text = this.richTextBox.Text;
                int beginCaretIndex = this.BeginCaretIndex;
                str = text.Substring(beginCaretIndex, this.richTextBox.CaretIndex - beginCaretIndex);
            }
            return str;
        }

        /// <summary>
        /// Installs a prefix filter on the list's ICollectionView and reports whether any items
        /// remain visible. If ItemsSource is not a view, only the count check runs. filterText must
        /// not be null, because its Length is read up front.
        /// </summary>
        public bool Filter(string filterText)
        {
            int filterLength = filterText.Length;
            ICollectionView view = this.listBox.ItemsSource as ICollectionView;
            if (view != null)
            {
                view.Filter = item =>
                {
                    // An empty filter keeps every item, so the popup lists everything.
                    if (string.IsNullOrEmpty(filterText))
                    {
                        return true;
                    }
                    // Items are cast to PopupIntellisenseItem, so the source must hold only that
                    // type or the cast throws during filtering.
                    string text = ((PopupIntellisenseItem)item).Text;
                    if (filterLength > text.Length)
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(text))
                    {
                        return false;
                    }
                    // A case-insensitive prefix test. Filter "na" against "Name" compares "Na" and
                    // keeps it, while "a" is already rejected above because it is shorter than the
                    // filter.
                    return text.Substring(0, filterLength).IndexOf(filterText, 0, StringComparison.InvariantCultureIgnoreCase) > -1;
                };
            }
            // Items reflects the view after the new filter, so false means nothing matched.
            return (this.listBox.Items.Count > 0);
        }

        private void OnRichTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // The flag is cleared for the duration and restored in finally, so an exception from
            // Filter does not leave text handling disabled.
            if (!this.handleTextChanged)
            {
                return;
            }
            try
            {
                this.handleTextChanged = false;
                // Internal refiltering only runs while the popup is open and nobody handles
                // FilterTextChanged. The popup closes when no item matches.
                if ((this.filterTextChanged == null) && base.IsOpen)
                {
                    base.IsOpen = this.Filter(this.GetFilterText());
                }
            }
            finally
            {
                this.handleTextChanged = true;
            }
        }

        /// <summary>
        /// Acts only when a FilterTextChanged subscriber exists. Keys whose converted name is a
        /// single character hand refiltering to that subscriber.
        /// </summary>
        private void OnRichTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            EventHandler filterTextChanged = this.filterTextChanged;
            if (filterTextChanged == null)
            {
                return;
            }
            string text = new KeyConverter().ConvertToString(e.Key);
            if ((text != null) && (text.Length == 1))
            {
                filterTextChanged(this, EventArgs.Empty);
            }
            else if ((e.Key != Key.OemPeriod) && (this.richTextBox.Text.Trim().Length == 0))
            {
                base.IsOpen = false;
            }
        }

        private void OnRichTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Navigation keys are ignored while closed or when a modifier is held, so shortcuts
            // pass through to the text box.
            if (!base.IsOpen || (e.KeyboardDevice.Modifiers != ModifierKeys.None))
            {
                return;
            }
            switch (e.Key)
            {
                case Key.Enter:
                    // The popup closes before SelectItem is raised, so the handler sees it already
                    // closed. Enter with no selection only closes.
                    base.IsOpen = false;
                    if (this.SelectedItem != null)
                    {
                        SelectItemEventHandler selectItem = this.selectItem;
                        if (selectItem != null)
                        {
                            selectItem(this, this.SelectedItem);
                        }
                    }
                    break;

                case Key.Escape:
                    base.IsOpen = false;
                    ClosePopupEventHandler closePopup = this.closePopup;
                    if (closePopup != null)
                    {
                        closePopup(this, EventArgs.Empty);
                    }
                    break;

                case Key.Up:
                    // From index 0, Up moves to -1, which clears the selection. It goes no lower.
                    if (this.listBox.SelectedIndex > -1)
                    {
                        this.listBox.SelectedIndex--;
                    }
                    // Marking Up and Down as handled keeps the text box caret from moving while
                    // the list selection changes.
                    e.Handled = true;
                    break;

                case Key.Down:
                    this.listBox.SelectedIndex++;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// A press counts as a choice only when something is selected and a SelectItem subscriber
        /// exists. Otherwise the popup stays open.
        /// </summary>
        private void OnListBoxMouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((this.SelectedItem != null) && (this.selectItem != null))
            {
                base.IsOpen = false;
                this.selectItem(this, this.SelectedItem);
            }
        }

        /// <summary>
        /// Re-raises the list's selection change with this popup as sender and the original event
        /// args.
        /// </summary>
        private void OnListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChangedEventHandler selectionChanged = this.selectionChanged;
            if (selectionChanged != null)
            {
                selectionChanged(this, e);
            }
        }

        /// <summary>
        /// Positions the popup and opens it only if the current fragment matches at least one item.
        /// On no match it returns without changing IsOpen.
        /// </summary>
        public void ShowPopup(Rect placementRect, UIElement placementTarget, bool beginIsOemPeriod)
        {
            base.PlacementTarget = placementTarget;
            this.PlacementRectangle = placementRect;
            this.beginIsOemPeriod = beginIsOemPeriod;
            // The vertical offset is taken from the caret index, one less when the completion did
            // not start at a period.
            if (this.beginIsOemPeriod)
            {
                base.VerticalOffset = this.richTextBox.CaretIndex;
            }
            else
            {
                base.VerticalOffset = this.richTextBox.CaretIndex - 1;
            }
            if (!this.Filter(this.GetFilterText()))
            {
                return;
            }
            base.IsOpen = true;
            // Selection is reset after opening so no entry is preselected and Down starts at the
            // first item.
            this.listBox.SelectedIndex = -1;
            // Forces layout so the new placement and filtered list apply before the popup is
            // shown.
            base.UpdateLayout();
        }

        /// <summary>
        /// Same placement as ShowPopup, but it always opens and leaves whatever filter the view
        /// already has.
        /// </summary>
        public void ShowPopupWithoutFilter(Rect placementRect, UIElement placementTarget, bool beginIsOemPeriod)
        {
            base.PlacementTarget = placementTarget;
            this.PlacementRectangle = placementRect;
            this.beginIsOemPeriod = beginIsOemPeriod;
            if (this.beginIsOemPeriod)
            {
                base.VerticalOffset = this.richTextBox.CaretIndex;
            }
            else
            {
                base.VerticalOffset = this.richTextBox.CaretIndex - 1;
            }
            base.IsOpen = true;
            this.listBox.SelectedIndex = -1;
            base.UpdateLayout();
        }

        /// <summary>
        /// Replaces the fragment from BeginCaretIndex to the caret with text and puts the caret
        /// after it. The caret must not be before BeginCaretIndex, or Remove throws.
        /// </summary>
        public void SetText(string text)
        {
            if (this.richTextBox != null)
            {
                string str = this.richTextBox.Text;
                str = str.Remove(this.BeginCaretIndex, this.richTextBox.CaretIndex - this.BeginCaretIndex);
                // This always works out to BeginCaretIndex. E.g. "Console.Wr" with begin 8 and
                // caret 10 becomes "Console.", then inserting "WriteLine" at 8 gives
                // "Console.WriteLine" with the caret at 17.
                int index = this.richTextBox.CaretIndex - (this.richTextBox.CaretIndex - this.BeginCaretIndex);
                str = str.Insert(index, text);
                // Assigning Text raises the text box's TextChanged event, so the caret is set
                // afterwards on the final string.
                this.richTextBox.Text = str;
                this.richTextBox.CaretIndex = index + text.Length;
            }
        }
    }
}
