#pragma warning disable CS1591

namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;

    using Velrinex.Types;

    /// <summary>
    /// Interaktionslogik für VelrinexDateTimePickerV2.xaml
    /// </summary>
    public partial class VelrinexDateTimePickerV2 : UserControl
    {
        #region Declarations
        #region Fields
        private VelrinexDetailViewEx mod_DetailViewEx;

        /// <summary>
        /// The value is held as a date part plus a time part, and their sum is the value.
        /// DateTime.MinValue stands for "no value" and shows as empty textboxes.
        /// </summary>
        private DateTime mod_SelectedDate;

        private TimeSpan mod_SelectedTime;

        private eControlType mod_ControlType;

        private DatePickPopup DatePopup;

        private TimePickPopup TimePopup;

        private bool mod_isReadOnly;

        /// <summary>
        /// Indicates whether a new value is only applied when it differs from the current one.
        /// </summary>
        private readonly bool _changesOnly;

        private bool _isTabStop;
        #endregion

        #region Properties
        /// <summary>
        /// Current value in the "Textbox"
        /// </summary>
        public DateTime CurrentDateTime
        {
            get { return (DateTime)this.GetValue(CurrentDateTimeProperty); }
            set { this.SetValue(CurrentDateTimeProperty, value); }
        }

        public static readonly DependencyProperty CurrentDateTimeProperty =
            DependencyProperty.Register(
                "CurrentDateTime"
                , typeof(System.DateTime)
                , typeof(VelrinexDateTimePickerV2)
                , new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// Gets or Sets the readonly state of the "Textboxes"
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.mod_isReadOnly;
            }
            set
            {
                mod_isReadOnly = value;
                UpdateReadOnlyState();
            }
        }

        /// <summary>
        /// Gets or Sets the parent detail view.
        /// </summary>
        public VelrinexDetailViewEx DetailViewEx
        {
            get
            {
                return this.mod_DetailViewEx;
            }
            set
            {
                this.mod_DetailViewEx = value;
            }
        }

        /// <summary>
        /// Gets or Sets the <c>DateTime</c> value from the control
        /// </summary>
        public System.DateTime SelectedDateTime
        {
            get
            {
                return this.mod_SelectedDate.Add(this.mod_SelectedTime);
            }
            set
            {
                this.mod_SelectedDate = value.Date;
                this.mod_SelectedTime = value.TimeOfDay;
                this.UpdateText();
            }
        }

        /// <summary>
        /// Gets or Sets the value and keeps <see cref="CurrentDateTime"/> in sync.
        /// </summary>
        private System.DateTime Value
        {
            get
            {
                return this.mod_SelectedDate.Add(this.mod_SelectedTime);
            }
            set
            {
                // In changes-only mode an equal value writes nothing. ValueChanged is raised here
                // only when the value is cleared to MinValue.
                if (this._changesOnly)
                {
                    if (this.mod_SelectedDate != value.Date || this.mod_SelectedTime != value.TimeOfDay)
                    {
                        this.mod_SelectedDate = value.Date;
                        this.mod_SelectedTime = value.TimeOfDay;

                        if (value == DateTime.MinValue)
                        {
                            this.ValueChanged?.Invoke(this, null);
                        }

                        // CurrentDateTime is written only when it differs. The write runs
                        // OnPropertyChanged, which comes back into this setter; with the parts
                        // already equal, that second pass changes nothing.
                        DateTime current = this.CurrentDateTime;
                        if (!current.Equals(this.SelectedDateTime))
                        {
                            this.CurrentDateTime = this.SelectedDateTime;
                        }
                    }
                }
                else
                {
                    this.mod_SelectedDate = value.Date;
                    this.mod_SelectedTime = value.TimeOfDay;
                    // Assigning the same value to a dependency property does not fire its
                    // callback, so this write does not recurse endlessly.
                    this.CurrentDateTime = this.SelectedDateTime;
                }

                // Runs on every set, so the textboxes are re-rendered even when the value did not
                // change.
                this.UpdateText();
            }
        }

        /// <summary>
        /// Gets or Sets the control's type (date only, time only or both)
        /// </summary>
        public Velrinex.Types.eControlType ControlType
        {
            get
            {
                return this.mod_ControlType;
            }
            set
            {
                this.mod_ControlType = value;
                switch (this.mod_ControlType)
                {
                    case eControlType.Date:
                        this.toggleDateTimeSelectionMode(true, false);
                        break;

                    case eControlType.Time:
                        this.toggleDateTimeSelectionMode(false, true);
                        break;

                    case eControlType.DateTime:
                        this.toggleDateTimeSelectionMode(true, true);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the TabStop state of the textboxes.
        /// </summary>
        public bool IsTabStop
        {
            get
            {
                return _isTabStop;
            }
            set
            {
                _isTabStop = value;
                DateTextBox.IsTabStop = value;
                TimeTextBox.IsTabStop = value;
            }
        }

        /// <summary>
        /// Gets or Sets the background of this control.
        /// </summary>
        public Brush Background
        {
            get
            {
                return this.DateTextboxGrid.Background;
            }
            set
            {
                this.DateTextboxGrid.Background = value;
                this.TimeTextboxGrid.Background = value;
                base.Background = value;
                this.DateTextboxGrid.Background = value;
            }
        }

        #endregion

        /// <summary>
        /// Defines the signature of a ValueChanged event handler
        /// </summary>
        public delegate void ValueChangedHandler(object sender, EventArgs args);

        /// <summary>
        /// An event, that occurs when the current Value has changed.
        /// </summary>
        public event ValueChangedHandler ValueChanged;
        #endregion

        #region Event handlers
        private static void OnPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is VelrinexDateTimePickerV2 control)
            {
                control.OnPropertyChanged(e);
            }
        }

        private void OnPropertyChanged(DependencyPropertyChangedEventArgs eventArgs)
        {
            // Changes made through binding or SetValue go through Value, which keeps the date and
            // time parts in sync.
            this.Value = (System.DateTime)eventArgs.NewValue;
        }

        /// <summary>
        /// Handles the Click on a date in the DateTimePopup.
        /// </summary>
        private void DatePickerDate_Click(object sender, MouseButtonEventArgs e)
        {
            this.OpenDatePopup();

            e.Handled = true;
        }

        /// <summary>
        /// Handles the Click on a time in the DateTimePopup.
        /// </summary>
        private void DatePickerTime_Click(object sender, MouseButtonEventArgs e)
        {
            this.OpenTimePopup();

            e.Handled = true;
        }

        /// <summary>
        /// Handles the Click on the date button.
        /// </summary>
        private void DatePickButton_Click(object sender, RoutedEventArgs e)
        {
            this.OpenDatePopup();
        }

        /// <summary>
        /// Handles the Click on the time button.
        /// </summary>
        private void TimePickButton_Click(object sender, RoutedEventArgs e)
        {
            this.OpenTimePopup();
        }

        private void DateTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void TimeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the LostFocus Event of the DateTextBox.
        /// </summary>
        private void DateTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied date box clears the whole value, including the time.
            if (this.DateTextBox.Text == string.Empty)
            {
                this.Value = DateTime.MinValue;
            }
            else
            {
                DateTime date = this.ParseDateInput(this.DateTextBox.Text);
                // ParseDateInput signals bad input with MinValue. The old text is restored and the
                // value is left as it was.
                if (date == DateTime.MinValue)
                {
                    this.UpdateText();
                }
                else
                {
                    // Only the date part is replaced and the current time part is kept, unless the
                    // input carries its own time of day.
                    this.Value = date.TimeOfDay != TimeSpan.Zero ? date : date.Add(this.mod_SelectedTime);
                }
            }

            // Leaving the box restores the normal or read-only background that GotFocus replaced.
            this.Background = this.IsReadOnly ? SystemColors.ControlBrush : SystemColors.WindowBrush;
        }

        /// <summary>
        /// Handles the LostFocus Event of the TimeTextBox.
        /// </summary>
        private void TimeTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty text yields TimeSpan.Zero, so this branch sets midnight. Unparsable text yields
            // no value, and the text is restored.
            TimeSpan? time = this.TryParseT(this.TimeTextBox.Text);
            if (time.HasValue)
            {
                // Keeps the date part. With no date set, the result lies on MinValue's day.
                DateTime date = this.SelectedDateTime.Date;
                this.Value = date.Add(time.Value);
            }
            else
            {
                this.UpdateText();
            }

            this.Background = this.IsReadOnly ? SystemColors.ControlBrush : SystemColors.WindowBrush;
        }

        /// <summary>
        /// Handles the GotFocus Event of the textboxes.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.Background = SystemColors.InfoBrush;
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Handles the KeyDown Event of the textboxes.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            // Alt combinations arrive as Key.System, with the real key in SystemKey. Without this,
            // Alt+Down would never match Key.Down.
            Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;
            switch (key)
            {
                case Key.Enter:
                    e.Handled = true;
                    this.FocusNextControl();
                    return;

                case Key.Up:
                    e.Handled = true;
                    this.FocusPreviousControl();
                    return;

                case Key.Down:
                    // Down without exactly Alt moves to the next field. Only Alt+Down opens the
                    // popup of the box that sent the key.
                    if (e.KeyboardDevice.Modifiers != ModifierKeys.Alt)
                    {
                        e.Handled = true;
                        this.FocusNextControl();
                        return;
                    }

                    if (sender == this.DateTextBox)
                    {
                        e.Handled = true;
                        this.OpenDatePopup();
                    }
                    else if (sender == this.TimeTextBox)
                    {
                        e.Handled = true;
                        this.OpenTimePopup();
                    }

                    return;

                case Key.F3:
                    // In read-only mode F3 is left unhandled, so it can reach other handlers.
                    if (this.IsReadOnly)
                    {
                        return;
                    }

                    if (sender == this.DateTextBox)
                    {
                        e.Handled = true;
                        this.OpenDatePopup();
                    }
                    else if (sender == this.TimeTextBox)
                    {
                        e.Handled = true;
                        this.OpenTimePopup();
                    }

                    return;

                default:
                    return;
            }
        }

        /// <summary>
        /// Writes the current value into the textboxes.
        /// </summary>
        private void UpdateText()
        {
            // MinValue renders as empty text. A value on MinValue's day with a non-zero time is
            // still greater than MinValue, so it shows both parts.
            if (this.SelectedDateTime > DateTime.MinValue)
            {
                this.ReplaceText(this.DateTextBox, this.SelectedDateTime.ToShortDateString());
                this.ReplaceText(TimeTextBox, this.SelectedDateTime.ToShortTimeString());
            }
            else
            {
                this.ReplaceText(this.DateTextBox, string.Empty);
                this.ReplaceText(TimeTextBox, string.Empty);
            }
        }

        /// <summary>
        /// Replaces text in a TextBox
        /// </summary>
        private void ReplaceText(TextBox tb, string text)
        {
            // Writing only on a real difference avoids a needless TextChanged and losing the caret
            // or selection.
            if (tb.Text != text)
            {
                tb.Text = text;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Applies the readonly state to the textboxes, the buttons and the background.
        /// </summary>
        private void UpdateReadOnlyState()
        {
            this.DateTextBox.IsReadOnly = this.mod_isReadOnly;
            this.TimeTextBox.IsReadOnly = this.mod_isReadOnly;
            // The read-only look uses the system control colour; editable uses the window colour.
            Brush readOnlyBrush = SystemColors.ControlBrush;

            if (this.mod_isReadOnly)
            {
                this.Background = readOnlyBrush;
                this.ButtonDatePickNew.Visibility = Visibility.Collapsed;
                this.ButtonTimePickNew.Visibility = Visibility.Collapsed;
                // Only the read-only branch touches the inner buttons. Once collapsed here, they
                // stay collapsed.
                this.DatePickButton.Visibility = Visibility.Collapsed;
                this.TimePickButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.Background = SystemColors.WindowBrush;
                this.ButtonDatePickNew.Visibility = Visibility.Visible;
                this.ButtonTimePickNew.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Toggles the visibility of the parts and updates the Column widths.
        /// </summary>
        /// <param name="datePart">Show the date part if <c>true</c>, collapse it otherwise.</param>
        /// <param name="timePart">Show the time part if <c>true</c>, collapse it otherwise.</param>
        private void toggleDateTimeSelectionMode(bool datePart, bool timePart)
        {
            if (datePart)
            {
                this.DateTextboxGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Setting the column of a hidden part to Auto lets it shrink to zero width once
                // its grid is collapsed.
                this.ColumnLeft.Width = GridLength.Auto;
                this.DateTextboxGrid.Visibility = Visibility.Collapsed;
            }

            if (timePart == true)
            {
                this.TimeTextboxGrid.Visibility = Visibility.Visible;
            }
            else
            {
                this.ColumnRight.Width = GridLength.Auto;
                this.TimeTextboxGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Renders the current Value into a <c>string</c>.
        /// </summary>
        /// <returns>The <c>string</c> reprecentation of the value</returns>
        public string ValueToFormatedString()
        {
            string ret = string.Empty;
            DateTime d;
            // An empty value (MinValue) gives an empty string whatever the control type.
            if (this.SelectedDateTime > DateTime.MinValue)
            {
                switch (this.mod_ControlType)
                {
                    case eControlType.Date:
                        d = this.SelectedDateTime;
                        ret = d.ToShortDateString();
                        break;

                    case eControlType.Time:
                        d = this.SelectedDateTime;
                        ret = d.ToShortTimeString();
                        break;

                    case eControlType.DateTime:
                        d = this.SelectedDateTime;
                        string datePart = d.ToShortDateString();
                        d = this.SelectedDateTime;
                        // In date-and-time mode, date and time are split by a line break. Example:
                        // "05.06.2024" + NewLine + "14:30".
                        ret = string.Concat(datePart, Environment.NewLine, d.ToShortTimeString());
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Lazy creation of the popups.
        /// </summary>
        public void CreatePopups()
        {
            // Each popup is created once and reused. Its SelectionChanged handler is attached only
            // on creation, so it never runs twice.
            if (DatePopup == null)
            {
                DatePopup = new DatePickPopup();
                DatePopup.SelectionChanged += new RoutedEventHandler(DatePopup_SelectionChanged);
            }

            if (this.TimePopup == null)
            {
                this.TimePopup = new TimePickPopup();
                this.TimePopup.SelectionChanged += new RoutedEventHandler(TimePopup_SelectionChanged);
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event on the TimePopup
        /// </summary>
        private void TimePopup_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DateTime date = this.SelectedDateTime.Date;
            this.Value = date.Add(TimePopup.SelectedTime);
        }

        /// <summary>
        /// Handles the SelectionChanged event on the DatePopup
        /// </summary>
        private void DatePopup_SelectionChanged(object sender, RoutedEventArgs e)
        {
            DateTime date = DatePopup.SelectedDate;
            this.Value = date.Add(this.SelectedDateTime.TimeOfDay);
        }

        /// <summary>
        /// Default ctor
        /// </summary>
        public VelrinexDateTimePickerV2()
        {
            // InitializeComponent must run first, because the SelectedDateTime setter writes into
            // the textboxes.
            this.InitializeComponent();

            // Set the default selected DateTime.
            this.SelectedDateTime = DateTime.Now;
        }

        /// <summary>
        /// Opens the date popup below the DateTextBox.
        /// </summary>
        private void OpenDatePopup()
        {
            if (this.DatePopup == null)
            {
                this.CreatePopups();
            }

            // The calendar opens on the date part alone; a MinValue date opens on today.
            this.DatePopup.Show(
                                    this.DateTextBox,
                                    this.mod_SelectedDate);
        }

        /// <summary>
        /// Opens the time popup below the TimeTextBox.
        /// </summary>
        private void OpenTimePopup()
        {
            if (this.TimePopup == null)
            {
                this.CreatePopups();
            }

            this.TimePopup.Show(
                                    this.TimeTextBox,
                                    this.mod_SelectedTime);
        }

        /// <summary>
        /// Moves the focus to the next control of the parent detail view.
        /// </summary>
        private void FocusNextControl()
        {
            VelrinexDetailViewEx detailView = this.DetailViewEx;
            if (detailView != null)
            {
                detailView.FocusNextControl();
            }
        }

        /// <summary>
        /// Moves the focus to the previous control of the parent detail view.
        /// </summary>
        private void FocusPreviousControl()
        {
            VelrinexDetailViewEx detailView = this.DetailViewEx;
            if (detailView != null)
            {
                detailView.FocusPreviousControl();
            }
        }

        /// <summary>
        /// Sets the focus on the control and, if none of the textboxes has it, on the DateTextBox.
        /// </summary>
        public void Focus()
        {
            // Focusing the control first lets a textbox that already holds focus keep it. Only
            // otherwise does focus go to the date box.
            Keyboard.Focus(this);

            if (this.DateTextBox.IsFocused || this.TimeTextBox.IsFocused)
            {
                return;
            }

            this.DateTextBox.Focus();
        }

        /// <summary>
        /// Converts the input of the DateTextBox to a DateTime. Handles keywords for relative dates.
        /// </summary>
        private DateTime ParseDateInput(string input)
        {
            // MinValue is the failure result, so an unknown keyword counts as invalid input.
            DateTime result = DateTime.MinValue;
            if (input != string.Empty)
            {
                // Input that does not match the keyword pattern is parsed as a date with '.' as
                // the delimiter.
                if (!Regex.Match(input.ToLower(), "PATTERN_1").Success)
                {
                    return this.TryParse(input, '.');
                }

                string keyword = input.ToLower();
                if (keyword == "KEYWORD_1")
                {
                    result = DateTime.Today;
                }
                else if (keyword == "KEYWORD_2")
                {
                    result = DateTime.Today.AddDays(-1d);
                }
                else if (keyword == "KEYWORD_3")
                {
                    result = DateTime.Today.AddDays(1d);
                }
                else if (keyword == "KEYWORD_4")
                {
                    result = DateTime.Today.AddDays(2d);
                }
                else if (keyword == "KEYWORD_5")
                {
                    // This keyword keeps the current time of day; the other keywords give
                    // midnight.
                    result = DateTime.Now;
                }
                else if (keyword == "KEYWORD_6")
                {
                    result = DateTime.Today.AddDays(-2d);
                }
            }

            return result;
        }

        /// <summary>
        /// Tries to parse a string to a TimeSpan.
        /// </summary>
        private TimeSpan? TryParseT(string input)
        {
            // Empty input means midnight, not "no value".
            if (input != string.Empty)
            {
                var dt = this.TryParse(input, ':');
                // Only the time of the parsed DateTime is kept. A failed parse yields MinValue,
                // which gives no time.
                if (dt == DateTime.MinValue)
                {
                    return null;
                }

                return dt.TimeOfDay;
            }

            return TimeSpan.Zero;
        }

        /// <summary>
        /// Tries to parse a string to a DateTime. Handles entries without delimiters.
        /// </summary>
        private DateTime TryParse(string input, char delimiter)
        {
            DateTime d;

            // Text holding the other part's delimiter is rejected. A date typed into the time box,
            // or the reverse, fails rather than being half parsed.
            if (input.Contains('.') && delimiter == ':')
            {
                return DateTime.MinValue;
            }

            if (input.Contains(':') && delimiter == '.')
            {
                return DateTime.MinValue;
            }

            // Input the current culture already understands is taken as is. The digit expansion
            // below handles entries without delimiters only.
            if (DateTime.TryParse(input, out d))
            {
                return d;
            }

            if (!Regex.IsMatch(input, "PATTERN_2"))
            {
                return DateTime.MinValue;
            }

            // Extra digits are cut off: at most 6 for a time (hhmmss) and 8 for a date (ddMMyyyy).
            if (delimiter == ':' && input.Length > 6)
            {
                input = input.Substring(0, 6);
            }

            if (delimiter == '.' && input.Length > 8)
            {
                input = input.Substring(0, 8);
            }

            input = this.InsertDelimiters(input, delimiter);

            try
            {
                // The expanded text can still be invalid, for example day 45 or hour 99. Such
                // input gives MinValue instead of throwing.
                return DateTime.Parse(input);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Inserts the delimiter into an input without delimiters.
        /// </summary>
        private string InsertDelimiters(string a, char b)
        {
            // Splits from the right in pairs. Examples with '.': "7" becomes "7.<current month>",
            // "0506" becomes "05.06", "050624" becomes "05.06.24", "5062024" becomes "5.06.2024".
            // With ':', "1430" becomes "14:30".
            int d = a.Length;
            switch (d)
            {
                case 1:
                case 2:
                    a = a + b.ToString() + ((b != ':') ? DateTime.Now.Month.ToString() : "FORMAT_1");
                    break;

                case 3:
                case 4:
                    a = a.Substring(0, d - 2) + b.ToString() + a.Substring(d - 2, 2);
                    break;

                case 5:
                case 6:
                    a = a.Substring(0, d - 4) + b + a.Substring(d - 4, 2) + b + a.Substring(d - 2, 2);
                    break;

                case 7:
                case 8:
                    // The last four digits form the year. Longer input was cut to 8 characters
                    // before this call.
                    a = a.Substring(0, d - 6) + b + a.Substring(d - 6, 2) + b + a.Substring(d - 4, 4);
                    break;
            }

            return a;
        }
        #endregion
    }
}
