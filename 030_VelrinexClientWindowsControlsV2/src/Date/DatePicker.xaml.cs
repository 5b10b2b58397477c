using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Velrinex.Client.Windows.ControlsV2.Date
{
    /// <summary>
    /// Interaction logic for DatePicker.xaml
    /// </summary>
    public partial class DatePicker : UserControl
    {
        /// <summary>
        /// Event is raised when the DatePicker is entered.
        /// </summary>
        public event RoutedEventHandler MouseEntered;

        /// <summary>
        /// Event is raised when the DatePicker is leaved.
        /// </summary>
        public event RoutedEventHandler MouseLeaved;

        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime), typeof(DatePicker), new PropertyMetadata((d, args) =>
        {
            if (d is DatePicker picker)
                picker.OnSelectedDateChanged(args);
        }));

        /// <summary>
        /// Gets or Sets Date that is currently selected.
        /// </summary>
        public DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        /// <summary>
        /// Holds the editor's raw value as an object, so typed text can reach OnEditValueChanged
        /// before it is turned into a DateTime.
        /// </summary>
        private static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object),
            typeof(DatePicker), new PropertyMetadata((d, args) =>
            {
                if (d is DatePicker picker)
                    picker.OnEditValueChanged(args);
            }));

        private object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public DatePicker()
        {
            // Set before InitializeComponent, so EditValue already holds the starting date as text
            // when the editor is created.
            SelectedDate = DateTime.Now;
            ShowBorder = true;
            InitializeComponent();
            // Setting the DataContext on the grid, not on the UserControl, leaves the DataContext
            // the host gives the control unchanged.
            GridRoot.DataContext = this;
        }

        /// <summary>
        /// Called when the mouse has entered the DatePicker.
        /// </summary>
        /// <param name="e">Event args of the raised event.</param>
        protected virtual void OnMouseEntered(RoutedEventArgs e)
        {
            MouseEntered?.Invoke(this, e);
        }

        /// <summary>
        /// Called when the Mouse has leaved the DatePicker.
        /// </summary>
        /// <param name="e">Event args of the raised event.</param>
        protected virtual void OnMouseLeaved(RoutedEventArgs e)
        {
            MouseLeaved?.Invoke(this, e);
        }

        private static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(DatePicker));

        /// <summary>
        /// Indicates whether or not the border should be shown.
        /// </summary>
        public bool ShowBorder
        {
            get => (bool)GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }

        private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs args)
        {
            // Writing a changed date into EditValue as text raises OnEditValueChanged, which
            // parses it back and returns early, so the two properties do not keep updating each
            // other.
            if (args.NewValue is DateTime newDate && !Equals(args.NewValue, args.OldValue))
                EditValue = newDate.ToString();
        }

        private void OnEditValueChanged(DependencyPropertyChangedEventArgs args)
        {
            // Text that already reads as a date is left alone, so a normal typed date never
            // overwrites SelectedDate here; only shortcut words and unreadable text reach the
            // lines below.
            if (DateTime.TryParse(args.NewValue.ToString(), out _))
                return;

            var parsedDate = TryParseString(args.NewValue.ToString());
            if (parsedDate.HasValue)
                SelectedDate = parsedDate.Value;
            else
                SelectedDate = DateTime.Now;
        }

        private void DatePickerMouseEntered(object sender, MouseEventArgs e)
        {
            OnMouseEntered(e);
        }

        private void DatePickerMouseLeaved(object sender, MouseEventArgs e)
        {
            OnMouseLeaved(e);
        }

        /// <summary>
        /// Selects or deselects the text in the Editor so the user can directly type the input.
        /// </summary>
        public void SelectAll(bool select = true)
        {
            // SelectAll does nothing while the editor field is null.
            switch (VelrinexDateEdit)
            {
                case var velrinexDateEdit when velrinexDateEdit != null:
                    velrinexDateEdit.SelectAll(select);
                    break;
            }
        }

        /// <summary>
        /// Tries to parse the input string to a DateTime Object.
        /// </summary>
        /// <param name="value">The String To Parse</param>
        /// <returns>nullable Date Time</returns>
        public DateTime? TryParseString(string value)
        {
            // Matching against an empty pattern succeeds for every string, so every lowercased
            // value reaches the switch; a null value throws before that.
            if (Regex.Match(value.ToLowerInvariant(), "").Success)
            {
                var val = value.ToLowerInvariant();
                // Values are compared after lowercasing, so "H" and "h" give the same day; any
                // other word returns null.
                switch (val)
                {
                    case "h":
                        return DateTime.Today;

                    case "g":
                        return DateTime.Today.AddDays(-1.0);

                    case "m":
                        return DateTime.Today.AddDays(1.0);

                    case "d":
                        return DateTime.Today.AddDays(2.0);

                    // Unlike the one-letter shortcuts, this keeps the current time of day instead
                    // of midnight.
                    case "heute":
                        return DateTime.Now;

                    case "u":
                        return DateTime.Today.AddDays(-2.0);
                }
            }

            return null;
        }
    }
}
