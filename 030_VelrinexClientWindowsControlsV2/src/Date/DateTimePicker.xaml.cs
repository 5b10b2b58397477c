/*
 * Keeps three dependency properties in step: a public combined date-and-time value, and private
 * date and time values that hold its parts. Each change callback rebuilds the others from the
 * value that changed. Every write drops seconds, and each callback returns early when the
 * minute-truncated value did not change. So the chain of updates stops once all three agree, as
 * repeated writes then set equal values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.Date.ViewModel;

namespace Velrinex.Client.Windows.ControlsV2.Date
{
    /// <summary>
    ///     Interaktionslogik für DateTimePicker.xaml
    /// </summary>
    public partial class DateTimePicker : UserControl
    {
        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(DateTimePicker));
        /// <summary>
        /// Stores a full DateTime, but only its year, month and day are read back into the combined
        /// value.
        /// </summary>
        private static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(nameof(SelectedDate), typeof(DateTime), typeof(DateTimePicker), new PropertyMetadata((d, e) => (d as DateTimePicker)?.OnSelectedDateChanged(e)));
        private static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register(nameof(SelectedTime), typeof(Time), typeof(DateTimePicker), new PropertyMetadata((d, e) => (d as DateTimePicker)?.OnSelectedTimeChanged(e)));
        /// <summary>
        /// Setting this from code or a binding spreads the date to SelectedDate and the hour and
        /// minute to SelectedTime.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeProperty = DependencyProperty.Register(nameof(SelectedDateTime), typeof(DateTime), typeof(DateTimePicker), new PropertyMetadata((d, e) => (d as DateTimePicker)?.OnSelectedDateTimeChanged(e)));

        public DateTimePicker()
        {
            InitializeComponent();
        }

        public bool ShowBorder
        {
            get => (bool)GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }
        
        public DateTime SelectedDateTime
        {
            get => (DateTime)GetValue(SelectedDateTimeProperty);
            // Seconds and smaller units are dropped, so 14:30:45 is stored as 14:30:00.
            set => SetValue(SelectedDateTimeProperty, new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0));
        }

        private DateTime SelectedDate
        {
            get => (DateTime)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0));
        }

        private Time SelectedTime
        {
            get => (Time)GetValue(SelectedTimeProperty);
            set => SetValue(SelectedTimeProperty, value);
        }

        /// <summary>
        /// Forwards the selection request to the DatePicker element and does nothing while it is
        /// null.
        /// </summary>
        public void SelectAll(bool select = true)
        {
            if(DatePicker != null)
                DatePicker.SelectAll(select);
        }

        private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;

            var newDate = (DateTime)e.NewValue;
            var previousDate = (DateTime)e.OldValue;
            // Both values are cut to the minute before comparing, so a change only in seconds is
            // ignored.
            var date = new DateTime(newDate.Year, newDate.Month, newDate.Day, newDate.Hour, newDate.Minute, 0);
            var oldDate = new DateTime(previousDate.Year, previousDate.Month, previousDate.Day, previousDate.Hour, previousDate.Minute, 0);
            if(oldDate == date)
                return;

            // Takes the day from the new date and the hour and minute from the current combined
            // value. For example, a combined 14:30 and a new date at 00:00 give the new day at
            // 14:30.
            SelectedDateTime = new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, SelectedDateTime.Hour, SelectedDateTime.Minute, 0);
        }

        private void OnSelectedTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;

            var time = (Time)e.NewValue;
            if(time.Equals(e.OldValue))
                return;

            // Keeps the current day and swaps in the new hour and minute, so picking 09:15 turns
            // 14:30 into 09:15 on the same day.
            SelectedDateTime = new DateTime(SelectedDateTime.Year, SelectedDateTime.Month, SelectedDateTime.Day, SelectedTime.Hour, SelectedTime.Minute, 0);
        }

        private void OnSelectedDateTimeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
                return;

            var newDate = (DateTime)e.NewValue;
            var previousDate = (DateTime)e.OldValue;
            var date = new DateTime(newDate.Year, newDate.Month, newDate.Day, newDate.Hour, newDate.Minute, 0);
            var oldDate = new DateTime(previousDate.Year, previousDate.Month, previousDate.Day, previousDate.Hour, previousDate.Minute, 0);

            if(date == oldDate)
                return;

            // These writes raise the date and time callbacks, which rebuild this same combined
            // value. That ends the chain.
            SelectedDate = SelectedDateTime;
            SelectedTime = new Time { Hour = SelectedDateTime.Hour, Minute = SelectedDateTime.Minute };
        }
    }
}
