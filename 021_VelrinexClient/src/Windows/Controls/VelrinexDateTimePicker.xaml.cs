/*
 * Runs a WPF date-and-time picker that stores its value as a date part and a time part. The user
 * can type into two text boxes or choose from a calendar popup and a quarter-hour list popup.
 * Typed text is committed on Tab, Enter or lost focus through the parse helpers, and popup choices
 * come back through their SelectionChanged events. Both routes assign the private Value property,
 * which raises ValueChanged on a real change and redraws the texts through SetTexts. In Date and
 * DateTime modes a date equal to DateTime.MinValue's date means no date and shows as empty boxes.
 * ControlType chooses which parts are visible, and plain Up, Down and Enter move between fields
 * through DetailViewEx.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Popups.Calendar;

using Velrinex.Types;
using Common.Logging;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDateTimePicker.xaml
    /// </summary>
    public partial class VelrinexDateTimePicker : UserControl
    {
        /// <summary>
        /// Chooses which text boxes the picker shows; the default shows both. Set it through
        /// ControlType, which also updates the layout.
        /// </summary>
        private eControlType _controlType = eControlType.DateTime;        
        /// <summary>
        /// Created once by CreatePopups from the constructor and reused for every opening;
        /// EnsureOpenPopup passes the current date each time.
        /// </summary>
        private CalendarPopup _datePopup;
        private TimePickPopup _timePopup;
        /// <summary>
        /// Backing store for IsReadOnly; the text boxes and pick buttons follow it only through
        /// UpdateReadOnlyState.
        /// </summary>
        private bool _isReadOnly = false;
        /// <summary>
        /// Set only in the constructor, where it becomes true, so the Value setter takes its
        /// compare-and-raise branch.
        /// </summary>
        private readonly bool _isNullableDate;
        private bool _isTabStop = true;

        /// <summary>
        /// Acts on whichever box is laid out: when the date box has no width, as when its grid is
        /// collapsed in Time mode, the time box is used instead.
        /// </summary>
        public void SelectAll(bool select)
        {
            if (DateTextBox.ActualWidth > 0)
                DateTextBox?.SelectAll(select);
            else
                TimeTextBox?.SelectAll(select);
        }

        /// <summary>
        /// Setting this reapplies read-only state to both text boxes, the foreground and the pick
        /// buttons, even when the value is unchanged.
        /// </summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                UpdateReadOnlyState();
            }
        }

        public VelrinexDetailViewEx DetailViewEx { get; set; }


        /// <summary>
        /// The value is split into a date at midnight and a time of day; every setter keeps that
        /// split, and the getters rebuild the full value by adding the two parts.
        /// </summary>
        DateTime _selectedDateTime = DateTime.MinValue;
        TimeSpan _selectedTime = TimeSpan.Zero;
        /// <summary>
        /// Entry point for code: unlike Value, setting it updates the texts but never raises
        /// ValueChanged, so loading a value is not reported as an edit.
        /// </summary>
        public DateTime SelectedDateTime
        {
            get => _selectedDateTime.Add(_selectedTime);
            set
            {
                _selectedDateTime = value.Date;
                _selectedTime = value.TimeOfDay;
                SetTexts();
            }
        }

        /// <summary>
        /// Every user edit, whether typed or chosen in either popup, goes through this setter.
        /// </summary>
        private DateTime Value
        {
            get => _selectedDateTime.Add(_selectedTime);
            set
            {
                if (!_isNullableDate)
                {
                    _selectedDateTime = value.Date;
                    _selectedTime = value.TimeOfDay;
                }
                else if (_selectedDateTime.Date != value.Date || _selectedTime != value.TimeOfDay)
                {
                    var oldValue = _selectedDateTime.Add(_selectedTime);
                    _selectedDateTime = value.Date;
                    _selectedTime = value.TimeOfDay;
                    ValueChanged?.Invoke(this, new ValueChangedEventArgs { OldValue = oldValue, NewValue = value });
                }
                // Texts are redrawn in every case, so the boxes show the stored value in the
                // culture's short formats rather than the text as typed.
                SetTexts();
            }
        }

        /// <summary>
        /// Only changes which parts are shown; the value of a hidden part is kept and the texts are
        /// not redrawn.
        /// </summary>
        public eControlType ControlType
        {
            get => _controlType;
            set
            {
                _controlType = value;
                switch (_controlType)
                {
                    case eControlType.DateTime:
                        SetPartsVisibility(true, true);
                        break;
                    case eControlType.Date:
                        SetPartsVisibility(true, false);
                        break;
                    case eControlType.Time:
                        SetPartsVisibility(false, true);
                        break;
                }                
            }
        }

        /// <summary>
        /// Applies to both text boxes at once, so both boxes are included in tab order or both are
        /// skipped.
        /// </summary>
        public bool IsTabStop
        {
            get => _isTabStop;
            set
            {
                DateTextBox.IsTabStop = value;
                TimeTextBox.IsTabStop = value;
                _isTabStop = value;
            }
        }

        /// <summary>
        /// Paints the control and both text box grids with one brush; the getter reads the date
        /// grid, which holds the same brush after any set through here.
        /// </summary>
        public Brush Background
        {
            get => DateTextboxGrid.Background;
            set
            {
                base.Background = value;
                DateTextboxGrid.Background = value;
                TimeTextboxGrid.Background = value;
            }

        }

        /// <summary>
        /// Builds the popups before any handler can open them. The older pick buttons are
        /// collapsed, and the newer ones open the popups from PreviewMouseDown and show a pen
        /// cursor.
        /// </summary>
        public VelrinexDateTimePicker()
        {
            InitializeComponent();
            CreatePopups();

            DatePickButton.Visibility = Visibility.Collapsed;
            ButtonTimePickNew.Cursor = Cursors.Pen;
            TimePickButton.Visibility = Visibility.Collapsed;
            ButtonDatePickNew.Cursor = Cursors.Pen;

            // The handlers mark the press handled, so it opens the popup directly and the button's
            // own mouse handling does not run.
            ButtonTimePickNew.PreviewMouseDown += new MouseButtonEventHandler(ButtonTimePickNew_PreviewMouseDown);
            ButtonDatePickNew.PreviewMouseDown += new MouseButtonEventHandler(ButtonDatePickNew_PreviewMouseDown);

            // Both boxes highlight selected text with the application's FocusedBorder brush, so
            // that resource must exist when the control is built.
            DateTextBox.SelectionBrush = (Brush)(Application.Current.Resources["FocusedBorder"]);
            TimeTextBox.SelectionBrush = (Brush)(Application.Current.Resources["FocusedBorder"]);
            DateTextBox.IsTabStop = true;
            TimeTextBox.IsTabStop = true;

            _isNullableDate = true;
        }


        /// <summary>
        /// Raised from the Value setter after both fields hold the new value, so handlers that read
        /// SelectedDateTime see the new value.
        /// </summary>
        public event ValueChangedHandler ValueChanged;

        #region DateHandling
        /// <summary>
        /// Both values are full date-and-time values; an unset date appears as DateTime.MinValue's
        /// date.
        /// </summary>
        public class ValueChangedEventArgs : EventArgs
        {
            public DateTime OldValue { get; set; }
            public DateTime NewValue { get; set; }
        }

        public delegate void ValueChangedHandler(object sender, ValueChangedEventArgs args);

        /// <summary>
        /// Opens the calendar without checking IsReadOnly; UpdateReadOnlyState collapses this
        /// button while the picker is read-only.
        /// </summary>
        private void ButtonDatePickNew_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            EnsureOpenPopup();
        }

        private void ButtonTimePickNew_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            EnsureOpenListPop();
        }

        /// <summary>
        /// Each popup is created and subscribed only once, so a second call neither rebuilds a
        /// popup nor adds a second handler. The time list takes its item style from this control's
        /// resources, which InitializeComponent must already have loaded.
        /// </summary>
        public void CreatePopups()
        {
            if (_datePopup is null)
            {
                _datePopup = new CalendarPopup();
                _datePopup.SelectionChanged += DatePopup_SelectionChanged;
            }
            if (_timePopup is null)
            {
                _timePopup = new TimePickPopup(this.Resources["ListViewItemTimePicker"] as Style);
                _timePopup.SelectionChanged += TimePopup_SelectionChanged;
            }
        }

        /// <summary>
        /// Passes only the date part; the stored time is added back when the calendar's choice
        /// returns through DatePopup_SelectionChanged.
        /// </summary>
        private void EnsureOpenPopup()
        {
            _datePopup?.Show(this.DateTextBox, _selectedDateTime);
        }

        private partial class CalendarPopup : Popup
        {
            /// <summary>
            /// Held as object and cast to DateEditCalendar at each use; it is the CalendarEditor
            /// built in the constructor.
            /// </summary>
            private readonly object _calendar;
            /// <summary>
            /// False while Show writes the starting date, so that write does not count as a choice
            /// and is not sent back to the picker.
            /// </summary>
            private bool _isShown = false;
            public bool isAccepted;

            public CalendarPopup()
            {
                // With StaysOpen false, a click outside closes the popup; the placement target is
                // set on each Show.
                this.StaysOpen = false;
                this.Placement = PlacementMode.Bottom;
                this.IsOpen = false;
                this.HorizontalAlignment = HorizontalAlignment.Left;
                this.AllowsTransparency = true;

                var calendar = new CalendarEditor
                {
                    Background = (Brush)(Application.Current?.Resources["DataEditBackground"]),
                    BorderThickness = new Thickness(1.0),
                    Width = 180.0,
                    FontSize = 14.0
                };
                _calendar = calendar;

                calendar.PreviewKeyDown += new KeyEventHandler(Calendar_PreviewKeyDown);
                ThemeManager.SetThemeName(calendar, FieldTextInfo.CALENDAR_THEME_NAME);
                // The handler slots are plain object fields, so the delegates are combined by
                // hand; combining with an empty slot yields just the new handler.
                calendar.dateChangedHandler = (RoutedEventHandler)calendar.dateChangedHandler + new RoutedEventHandler(Calendar_DateChanged);
                calendar.clearClickHandler = (RoutedEventHandler)calendar.clearClickHandler + new RoutedEventHandler(Calendar_ClearClick);
                calendar.PreviewMouseDown += new MouseButtonEventHandler(Calendar_PreviewMouseDown);

                this.Child = (UIElement)_calendar;
            }

            /// <summary>
            /// Drops any time of day, so callers get midnight of the chosen date and add their own
            /// time.
            /// </summary>
            public DateTime ReadPopupDate()
            {
                var date = ((DateEditCalendar)_calendar).DateTime;
                return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            }

            private void WritePopupDate(DateTime date) => ((DateEditCalendar)_calendar).DateTime = date;

            public event RoutedEventHandler SelectionChanged;

            /// <summary>
            /// Arrow keys move the calendar by one day or one week. Each move writes the calendar
            /// date, which fires Calendar_DateChanged, so the picker's value changes at once and
            /// not only on Enter.
            /// </summary>
            private void Calendar_PreviewKeyDown(object sender, KeyEventArgs e)
            {
                if (!this.IsOpen) return;

                Key key = e.Key;
                switch (key)
                {
                    // Enter and Escape both just close the popup and return focus to the text box;
                    // arrow moves are already in the value, so Escape does not restore the earlier
                    // date.
                    case Key.Enter:
                    case Key.Escape:
                        this.IsOpen = false;
                        this.PlacementTarget.Focus();
                        break;
                    case Key.Left:
                        ((DateEditCalendar)_calendar).DateTime = ((DateEditCalendar)_calendar).DateTime.AddDays(-1.0);
                        e.Handled = true;
                        isAccepted = false;
                        break;
                    case Key.Right:
                        ((DateEditCalendar)_calendar).DateTime = ((DateEditCalendar)_calendar).DateTime.AddDays(1.0);
                        e.Handled = true;
                        isAccepted = false;
                        break;
                    case Key.Up:
                        ((DateEditCalendar)_calendar).DateTime = ((DateEditCalendar)_calendar).DateTime.AddDays(-7.0);
                        e.Handled = true;
                        isAccepted = false;
                        break;
                    case Key.Down:
                        ((DateEditCalendar)_calendar).DateTime = ((DateEditCalendar)_calendar).DateTime.AddDays(7.0);
                        e.Handled = true;
                        isAccepted = false;
                        break;
                }
            }

            private void Calendar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
                // As in the time list, only a click on a day closes the popup and returns focus
                // to the text box. A click on the header or the month buttons leaves it open.
                var element = e.OriginalSource as DependencyObject;
                while (element != null && !(element is CalendarDayButton))
                    element = VisualTreeHelper.GetParent(element);
                if (element is null) return;

                this.IsOpen = false;
                this.PlacementTarget.Focus();
            }

            /// <summary>
            /// Forwards calendar changes only after Show has finished. Changes from a click, an
            /// arrow key or Clear all reach the picker this way.
            /// </summary>
            private void Calendar_DateChanged(object sender, RoutedEventArgs e)
            {
                if (_isShown)
                {
                    isAccepted = true;
                    SelectionChanged?.Invoke(this, new RoutedEventArgs());
                }
            }

            /// <summary>
            /// Clear has already set the calendar to DateTime.MinValue, so the picker receives
            /// MinValue as its date, which SetTexts shows as empty boxes in Date and DateTime
            /// modes.
            /// </summary>
            private void Calendar_ClearClick(object sender, RoutedEventArgs e)
            {
                if (!_isShown) return;

                isAccepted = true;
                SelectionChanged?.Invoke(this, new RoutedEventArgs());
                this.IsOpen = false;
            }

            /// <summary>
            /// Clears the guard first, writes the starting date, opens and focuses the calendar,
            /// and only then sets the guard so that later changes count.
            /// </summary>
            public void Show(UIElement placementTarget, DateTime prevDate)
            {
                _isShown = false;
                isAccepted = false;

                // With no date set, the calendar starts on the current day instead of year one;
                // ReadPopupDate later drops the clock time that Now carries.
                if (prevDate == DateTime.MinValue) prevDate = DateTime.Now;
                WritePopupDate(prevDate);

                this.PlacementTarget = placementTarget;
                this.IsOpen = true;
                ((DateEditCalendar)_calendar).Focus();
                _isShown = true;
            }

            private class CalendarEditor : DateEditCalendar
            {
                public object dateChangedHandler;
                public object clearClickHandler;

                /// <summary>
                /// Runs after the base update, so the handler reads the new DateTime.
                /// </summary>
                protected override void OnDateTimeChanged()
                {
                    base.OnDateTimeChanged();
                    if (dateChangedHandler == null) return;
                    ((RoutedEventHandler)dateChangedHandler)(this, new RoutedEventArgs());
                }

                /// <summary>
                /// When the date changes, setting MinValue here fires OnDateTimeChanged before the
                /// clear handler, so the picker can be notified twice. The Value setter raises
                /// ValueChanged only for the first notice, because the second carries no change.
                /// </summary>
                protected override void OnClearButtonClick(object sender, RoutedEventArgs e)
                {
                    base.OnClearButtonClick(sender, e);
                    this.DateTime = DateTime.MinValue;
                    if (clearClickHandler == null) return;
                    ((RoutedEventHandler)clearClickHandler)(this, new RoutedEventArgs());
                }
            }
        }
        #endregion

        /// <summary>
        /// Handlers for the older pick buttons, which the constructor collapses.
        /// </summary>
        private void DatePickButton_Click(object sender, RoutedEventArgs e) => EnsureOpenPopup();
        private void TimePickButton_Click(object sender, RoutedEventArgs e) => EnsureOpenListPop();

        /// <summary>
        /// Leaving the time box restores the unfocused colours and commits its text, so a value
        /// that is typed and then left is not lost.
        /// </summary>
        private void TimeTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GridBorder.BorderBrush = (Brush)(Application.Current?.Resources["UnFocusedBodyText"]);
            this.TimeTextBox.Foreground = (Brush)(Application.Current.Resources["UnFocusedBodyText"]);
            this.DateTextBox.Foreground = (Brush)(Application.Current.Resources["UnFocusedBodyText"]);
            UpdateTimeFromEditBox();
        }

        /// <summary>
        /// Selects the whole text on focus, so typing replaces the value instead of adding to it.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.GridBorder.BorderBrush = (Brush)(Application.Current.Resources["FocusedBorder"]);
            ((TextBox)sender).SelectAll();
            this.DateTextBox.Foreground = (Brush)(Application.Current.Resources["FocusedBodyText"]);
            this.TimeTextBox.Foreground = (Brush)(Application.Current.Resources["FocusedBodyText"]);
        }

        /// <summary>
        /// Keyboard handler for both text boxes; sender tells which box the key came from. Keys
        /// already handled elsewhere are ignored.
        /// </summary>
        private void OnInput(object sender, KeyEventArgs e)
        {
            if (e.Handled) return;

            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // Alt+Down can be detected only through this.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            switch (key)
            {
                // Tab commits the box's text but leaves the event unhandled, so normal tab
                // navigation still moves focus.
                case Key.Tab:
                    if (sender == DateTextBox)
                    {
                        UpdateDateFromEditBox();
                        DateTextBox.SelectAll();
                    }
                    if (sender == TimeTextBox)
                    {
                        UpdateTimeFromEditBox();
                        TimeTextBox.SelectAll();
                    }
                    break;
                // Enter commits first and then moves to the next field, so the committed value is
                // in place before focus leaves.
                case Key.Enter:
                    e.Handled = true;
                    if (sender == DateTextBox)
                    {
                        UpdateDateFromEditBox();
                        DateTextBox.SelectAll();
                    }
                    if (sender == TimeTextBox)
                    {
                        UpdateTimeFromEditBox();
                        TimeTextBox.SelectAll();
                    }
                    FocusNextField();
                    break;
                // Up moves back without committing here; the box's LostFocus handler commits the
                // text as focus leaves.
                case Key.Up:
                    e.Handled = true;
                    FocusPreviousField();
                    break;
                case Key.Down:
                    // Modifiers must be exactly Alt, so Alt+Shift+Down takes the else branch and
                    // moves to the next field.
                    if (e.KeyboardDevice.Modifiers == ModifierKeys.Alt && !IsReadOnly)
                    {
                        if (sender == DateTextBox)
                        {
                            e.Handled = true;
                            EnsureOpenPopup();
                        }
                        else if (sender == TimeTextBox)
                        {
                            e.Handled = true;
                            EnsureOpenListPop();
                        }
                    }
                    else
                    {
                        e.Handled = true;
                        FocusNextField();
                    }
                    break;
                // F3 opens the matching popup; in read-only mode the key is left unhandled.
                case Key.F3:
                    if (IsReadOnly) break;
                    if (sender == DateTextBox)
                    {
                        e.Handled = true;
                        EnsureOpenPopup();
                    }
                    else if (sender == TimeTextBox)
                    {
                        e.Handled = true;
                        EnsureOpenListPop();
                    }
                    break;
            }            
        }

        /// <summary>
        /// Passes only the time of day; the list preselects the quarter hour at or before it.
        /// </summary>
        private void EnsureOpenListPop()
        {
            _timePopup?.Show(this.TimeTextBox, _selectedTime);
        }

        /// <summary>
        /// Quarter-hour time list shown under the time box. The picker's value follows the
        /// selection as it moves, and the popup closes on Return, Escape or a press on an item's
        /// text.
        /// </summary>
        public class TimePickPopup : Popup
        {
            /// <summary>
            /// FillItems and Show both use the entry at index 6, 60 / 15 = 4 slots per hour, which
            /// sets the 15-minute step.
            /// </summary>
            private static readonly double[] Divisors = { 1d, 2d, 3d, 4d, 5d, 6d, 60d / 15d };
            private readonly ListBox _listBox;
            private bool _isShown = false;
            /// <summary>
            /// The time passed to Show; SelectedTime falls back to it while nothing in the list is
            /// selected.
            /// </summary>
            private TimeSpan _previousTime = TimeSpan.Zero;

            /// <summary>
            /// Parses the selected item's text back into a TimeSpan, so the text that
            /// TIME_FORMAT_NONE_SECONDS produces must be accepted by TimeSpan.Parse.
            /// </summary>
            public TimeSpan SelectedTime
            {
                get => _listBox?.SelectedItem is null ? _previousTime : TimeSpan.Parse(_listBox.SelectedItem.ToString());
            }

            public TimePickPopup(Style listBoxItemStyle)
            {
                this.StaysOpen = false;
                this.Placement = PlacementMode.Bottom;
                this.IsOpen = false;
                this.HorizontalAlignment = HorizontalAlignment.Left;
                this.AllowsTransparency = true;

                var listPicker = new ListBox
                {
                    SelectionMode = SelectionMode.Single,
                    Background = (Brush)Application.Current.Resources["DataEditBackground"]
                };
                listPicker.ItemContainerStyle = listBoxItemStyle;
                _listBox = listPicker;

                listPicker.PreviewKeyDown += ListBox_PreviewKeyDown;
                listPicker.SelectionChanged += ListBox_SelectionChanged;
                listPicker.PreviewMouseDown += ListBox_PreviewMouseDown;
                listPicker.Height = 200;
                listPicker.Width = 60;

                FillItems();

                this.Child = listPicker;
            }

            public event RoutedEventHandler SelectionChanged;

            /// <summary>
            /// Builds 24 * 4 = 96 items. Item i has hour (int)(i / 4) and minute i * 60 / 4 % 60;
            /// for example, i = 37 gives hour 9 and minute 555 % 60 = 15.
            /// </summary>
            private void FillItems()
            {
                _listBox.Items.Clear();
                var divider = Divisors[6];
                for (int i = 0; i < 24 * Divisors[6]; i++)
                {
                    _listBox.Items.Add(string.Format(FieldTextInfo.TIME_FORMAT_NONE_SECONDS, (int)(i / divider), i * 60 / divider % 60d));
                }
            }

            /// <summary>
            /// Closes only when the press lands on an item's TextBlock, so pressing the scroll bar
            /// keeps the list open.
            /// </summary>
            private void ListBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
                if (Mouse.DirectlyOver is TextBlock)
                {
                    this.IsOpen = false;
                    this.PlacementTarget.Focus();
                }
            }

            /// <summary>
            /// Ignores the selection that Show sets. After that, each change by click or arrow key
            /// focuses and scrolls to the item and updates the picker's time at once.
            /// </summary>
            private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                if (!_isShown) return;

                // ContainerFromIndex returns null for an item whose container has not been
                // generated yet; focus then stays where it is.
                if (_listBox.ItemContainerGenerator.ContainerFromIndex(_listBox.SelectedIndex) is ListBoxItem item)
                    item.Focus();
                _listBox.ScrollIntoView(_listBox.SelectedItem);
                SelectionChanged?.Invoke(this, new RoutedEventArgs());
            }

            /// <summary>
            /// Return and Escape close the popup and refocus the time box; other keys fall through
            /// to the ListBox for normal navigation.
            /// </summary>
            private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
            {
                Key key = e.Key == Key.System ? e.SystemKey : e.Key;
                switch (key)
                {
                    case Key.Return:
                    case Key.Escape:
                        this.IsOpen = false;
                        this.PlacementTarget.Focus();
                        return;
                }
            }

            /// <summary>
            /// Selects the starting item while _isShown is false, so opening the list does not
            /// round the picker's time to the slot.
            /// </summary>
            public void Show(UIElement placementTarget, TimeSpan previousTime)
            {
                _isShown = false;
                _previousTime = previousTime;
                this.PlacementTarget = placementTarget;
                this.IsOpen = true;

                // Rounds down to a slot and ignores seconds: 09:40 gives 9 * 4 + 40 / 15 = 36 +
                // 2.67, truncated to 38, which is the 09:30 item.
                var previousTimeInSelectedUnit = (int)(previousTime.Hours * Divisors[6] + previousTime.Minutes / (60d / Divisors[6]));
                _listBox.SelectedIndex = previousTimeInSelectedUnit;
                _listBox.ScrollIntoView(_listBox.SelectedItem);

                if (_listBox.ItemContainerGenerator.ContainerFromIndex(previousTimeInSelectedUnit) is ListBoxItem item)
                    item.Focus();

                _isShown = true;
            }
        }

        /// <summary>
        /// Keeps the date and replaces the time. With no date set in DateTime mode, the new time is
        /// stored but SetTexts still shows empty boxes.
        /// </summary>
        private void TimePopup_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Value = Value.Date.Add(_timePopup.SelectedTime);
        }

        /// <summary>
        /// Replaces the date with the calendar's choice and keeps the current time of day.
        /// </summary>
        private void DatePopup_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Value = _datePopup.ReadPopupDate().Add(Value.TimeOfDay);
        }

        #region Text & Label Values
        /// <summary>
        /// In Date and DateTime modes a MinValue date blanks both boxes whatever the time part is.
        /// In Time mode the texts are always filled, so an unset value shows as the short time of
        /// midnight.
        /// </summary>
        private void SetTexts()
        {
            if ((_controlType == eControlType.DateTime || _controlType == eControlType.Date) && Value.Date == DateTime.MinValue.Date)
            {
                ReplaceText(DateTextBox, string.Empty);
                ReplaceText(TimeTextBox, string.Empty);
                return;
            }
            // Fills both boxes in every mode, including the hidden one, using the culture's short
            // formats.
            ReplaceText(DateTextBox, Value.ToShortDateString());
            ReplaceText(TimeTextBox, Value.ToShortTimeString());
        }

        /// <summary>
        /// Only the newer pick buttons are shown again when editing is allowed; the older ones stay
        /// collapsed in both states.
        /// </summary>
        private void UpdateReadOnlyState()
        {
            DateTextBox.IsReadOnly = _isReadOnly;
            TimeTextBox.IsReadOnly = _isReadOnly;

            if (_isReadOnly)
            {
                this.Foreground = (Brush)(Application.Current.Resources["ReadOnlyBodyText"]);
                ButtonDatePickNew.Visibility = Visibility.Collapsed;
                ButtonTimePickNew.Visibility = Visibility.Collapsed;
                DatePickButton.Visibility = Visibility.Collapsed;
                TimePickButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.Foreground = (Brush)(Application.Current.Resources["BodyText"]);
                ButtonDatePickNew.Visibility = Visibility.Visible;
                ButtonTimePickNew.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A hidden part's column shrinks to Auto so the collapsed grid takes no space; showing a
        /// part only makes its grid visible and leaves the column width as it is.
        /// </summary>
        private void SetPartsVisibility(bool showDate, bool showTime)
        {
            if (showDate)
            {
                DateTextboxGrid.Visibility = Visibility.Visible;
            }
            else
            {
                ColumnLeft.Width = GridLength.Auto;
                DateTextboxGrid.Visibility = Visibility.Collapsed;
            }

            if (showTime)
            {
                TimeTextboxGrid.Visibility = Visibility.Visible;
            }
            else
            {
                ColumnRight.Width = GridLength.Auto;
                TimeTextboxGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns empty only when the whole value equals MinValue, so a MinValue date with a
        /// non-zero time still gives text, unlike in SetTexts. A control type outside the three
        /// cases also gives empty.
        /// </summary>
        public string ValueToFormatedString()
        {
            if (Value == DateTime.MinValue)
                return string.Empty;

            switch (_controlType)
            {
                case eControlType.DateTime:
                    return Value.ToShortDateString() + FieldTextInfo.DATE_TIME_SEPARATOR + Value.ToShortTimeString();
                case eControlType.Date:
                    return Value.ToShortDateString();
                case eControlType.Time:
                    return Value.ToShortTimeString();
            }
            return string.Empty;
        }
        #endregion

        #region Input Value Update
        /// <summary>
        /// Writes only on change, so an unchanged text raises no TextChanged and keeps its caret
        /// and selection.
        /// </summary>
        private void ReplaceText(TextBox tb, string text) { if (tb.Text != text) tb.Text = text; }

        /// <summary>
        /// Empty text gives MinValue, the no-date marker. Text with none of the shortcut characters
        /// goes to TryParse. Otherwise the whole lowercased text must equal a shortcut word, and
        /// anything else gives MinValue, so the caller restores the old text.
        /// </summary>
        private DateTime ParseDate(string text)
        {
            var result = DateTime.MinValue;
            if (text == string.Empty)
                return result;

            if (!text.ToLower().Intersect(FieldTextInfo.DATE_SHORTCUT_CHARS).Any())
                return TryParse(text, '.');

            var shortcut = text.ToLower();
            if (shortcut == FieldTextInfo.DATE_SHORTCUT_TODAY)
                return DateTime.Today;
            if (shortcut == FieldTextInfo.DATE_SHORTCUT_YESTERDAY)
                return DateTime.Today.AddDays(-1);
            if (shortcut == FieldTextInfo.DATE_SHORTCUT_TOMORROW)
                return DateTime.Today.AddDays(1);
            if (shortcut == FieldTextInfo.DATE_SHORTCUT_DAY_AFTER_TOMORROW)
                return DateTime.Today.AddDays(2);
            // The only shortcut that carries a clock time; UpdateDateFromEditBox keeps that time
            // instead of the stored one.
            if (shortcut == FieldTextInfo.DATE_SHORTCUT_NOW)
                return DateTime.Now;
            if (shortcut == FieldTextInfo.DATE_SHORTCUT_DAY_BEFORE_YESTERDAY)
                return DateTime.Today.AddDays(-2);

            return result;
        }

        private TimeSpan? ParseTime(string text)
        {
            // Empty time text means midnight. A failed parse gives MinValue, which gives no time,
            // so the SetTexts branch in UpdateTimeFromEditBox restores the text.
            if (text != string.Empty)
            {
                var time = TryParse(text, ':');
                return time == DateTime.MinValue ? null : time.TimeOfDay;
            }
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Shared by date and time parsing, with '.' or ':' naming which one. Returns MinValue on
        /// any failure, which both callers read as no result.
        /// </summary>
        private DateTime TryParse(string input, char delimiter)
        {
            // A '.' in a time or a ':' in a date is refused before any parsing.
            if (input.Contains('.') && delimiter == ':')
                return DateTime.MinValue;
            if (input.Contains(':') && delimiter == '.')
                return DateTime.MinValue;

            // Text the current culture already accepts is used as it is; only text matching
            // DIGITS_ONLY_PATTERN goes on to the delimiter insertion below.
            if (DateTime.TryParse(input, out var parsed))
                return parsed;
            if (!Regex.IsMatch(input, FieldTextInfo.DIGITS_ONLY_PATTERN))
                return DateTime.MinValue;

            // Extra characters are cut off: times keep 6, dates keep 8, the longest lengths
            // InsertDelimiters handles.
            if (delimiter.Equals(':') && input.Length > 6)
                input = input.Substring(0, 6);
            if (delimiter.Equals('.') && input.Length > 8)
                input = input.Substring(0, 8);

            // DateTime.Parse reads the result in the current culture; a time without a date gets
            // today's date, of which ParseTime keeps only TimeOfDay.
            input = InsertDelimiters(input, delimiter);
            try
            {
                return DateTime.Parse(input);
            }
            catch (Exception e)
            {
                // The failure is logged and returned as MinValue instead of being thrown into the
                // key or focus handler.
                this.LogError(FieldTextInfo.PARSE_ERROR_MESSAGE, e, FieldTextInfo.PARSE_ERROR_DETAILS);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Splits a digit string from the right. For a time, "9" becomes "9:" plus DEFAULT_MINUTES,
        /// "930" becomes "9:30" and "143015" becomes "14:30:15". For a date, one or two digits get
        /// the current month appended, "1234" becomes "12.34", "123456" becomes "12.34.56", and 7
        /// or 8 digits keep a four-digit last group, so "12345678" becomes "12.34.5678". Other
        /// lengths pass through unchanged.
        /// </summary>
        private string InsertDelimiters(string text, char delimiter)
        {
            switch (text.Length)
            {
                case 1:
                case 2:
                    text = text + delimiter.ToString() + (delimiter.Equals(':') ? FieldTextInfo.DEFAULT_MINUTES : DateTime.Now.Month.ToString());
                    break;
                case 3:
                case 4:
                    text = text.Substring(0, text.Length - 2) + delimiter.ToString() + text.Substring(text.Length - 2, 2);
                    break;
                case 5:
                case 6:
                    text = text.Substring(0, text.Length - 4) + delimiter.ToString() + text.Substring(text.Length - 4, 2) + delimiter.ToString() + text.Substring(text.Length - 2, 2);
                    break;
                case 7:
                case 8:
                    text = text.Substring(0, text.Length - 6) + delimiter.ToString() + text.Substring(text.Length - 6, 2) + delimiter.ToString() + text.Substring(text.Length - 4, 4);
                    break;
            }
            return text;
        }

        private void DateTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void TimeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Empty text clears the whole value, time included. Text that fails to parse leaves the
        /// value alone and puts the formatted value back.
        /// </summary>
        private void UpdateDateFromEditBox()
        {
            if (DateTextBox.Text == string.Empty)
            {
                Value = DateTime.MinValue;
            }
            else
            {
                var date = ParseDate(DateTextBox.Text);
                // A parsed date at midnight takes the stored time, so retyping the date keeps a
                // time such as 14:30; a result with its own time, as from the now shortcut, keeps
                // that time.
                if (date == DateTime.MinValue)
                    SetTexts();
                else
                    Value = date.TimeOfDay != TimeSpan.Zero ? date : date.Add(_selectedTime);
            }

            // Resets the control's foreground after each commit to match the read-only state.
            this.Foreground = IsReadOnly
                ? (Brush)(Application.Current.Resources["ReadOnlyBodyText"])
                : (Brush)(Application.Current.Resources["BodyText"]);
        }

        /// <summary>
        /// Empty text sets midnight on the current date; a failed parse redraws the texts without
        /// changing the value.
        /// </summary>
        private void UpdateTimeFromEditBox()
        {
            var newTime = ParseTime(TimeTextBox.Text);
            if (newTime.HasValue)
            {
                var newDate = Value.Date;
                Value = newDate.Add(newTime.Value);
            }
            else
            {
                SetTexts();
            }

            this.Foreground = IsReadOnly
                ? (Brush)(Application.Current.Resources["ReadOnlyBodyText"])
                : (Brush)(Application.Current.Resources["BodyText"]);
        }

        /// <summary>
        /// As with the time box: restores the unfocused colours and commits the date text.
        /// </summary>
        private void DateTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.GridBorder.BorderBrush = (Brush)(Application.Current?.Resources["UnFocusedBodyText"]);
            this.TimeTextBox.Foreground = (Brush)(Application.Current.Resources["UnFocusedBodyText"]);
            this.DateTextBox.Foreground = (Brush)(Application.Current.Resources["UnFocusedBodyText"]);
            UpdateDateFromEditBox();
        }
        #endregion

        #region Focus
        /// <summary>
        /// Leaves focus where it is when either box already has it; otherwise moves it into the
        /// date box.
        /// </summary>
        public void Focus()
        {
            base.Focus();
            if (DateTextBox.IsKeyboardFocusWithin)
            {
                return;
            }
            if (TimeTextBox.IsKeyboardFocusWithin)
            {
                return;
            }
            DateTextBox.Focus();
        }

        /// <summary>
        /// Does nothing while DetailViewEx is unset, so Up, Down and Enter then leave focus where
        /// it is.
        /// </summary>
        private void FocusPreviousField()
        {
            var detailView = DetailViewEx;
            if (detailView is null) return;
            detailView.FocusPreviousControl();
        }

        private void FocusNextField()
        {
            var detailView = DetailViewEx;
            if (detailView is null) return;
            detailView.FocusNextControl();
        }
        #endregion

        /// <summary>
        /// How the picker writes its value; Default is the culture's short date and time, as
        /// ValueToFormatedString gives them for the control type.
        /// </summary>
        public DateTimeFormats Format { get; set; } = DateTimeFormats.Default;
    }

    /// <summary>
    /// The ways a date/time picker writes its value.
    /// </summary>
    public enum DateTimeFormats
    {
        /// <summary>The culture's short date and time.</summary>
        Default
    }
}
