/*
 * A WPF user control for picking a time of day. Setting Interval builds the sorted choices in
 * PossibleTimes, adds the current clock time to them and selects that time. Each change of
 * SelectedTime writes the time's string form into the private EditValue. Both steps run only
 * through dependency-property change callbacks, so assigning an equal value again triggers
 * neither.
 */
using Velrinex.Client.Windows.ControlsV2.Date.ViewModel;
using Velrinex.Client.Windows.ControlsV2.Date.Wrappers;

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.ControlsV2.Date
{
  
    public partial class TimePicker: UserControl
    {
        /// <summary>
        /// The default Time instance is created once and shared by every TimePicker until its
        /// SelectedTime is set.
        /// </summary>
        public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register(nameof(SelectedTime), typeof(Time), typeof(TimePicker), new FrameworkPropertyMetadata(new Time(), (d, e) =>
        {
            if (d is TimePicker timePicker)
            {
                timePicker.OnSelectedTimeChanged(e);
            }
        }));

        private static readonly DependencyProperty PossibleTimesProperty = DependencyProperty.Register(nameof(PossibleTimes), typeof(IEnumerable<Time>), typeof(TimePicker), new FrameworkPropertyMetadata(null));

        private static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(TimePicker), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(nameof(Interval), typeof(TimePickerIntervalWrapper), typeof(TimePicker), new PropertyMetadata(new TimePickerIntervalWrapper(), (d, e) =>
        {
            if (d is TimePicker timePicker)
            {
                timePicker.OnIntervalChanged(e);
            }
        }));

        public static readonly DependencyProperty ShowBorderProperty = DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(TimePicker), new PropertyMetadata(defaultValue: true));

        public bool ShowBorder
        {
            get => (bool)GetValue(ShowBorderProperty);
            set => SetValue(ShowBorderProperty, value);
        }

        public TimePickerIntervalWrapper Interval
        {
            get => (TimePickerIntervalWrapper)GetValue(IntervalProperty);
            set => SetValue(IntervalProperty, value);
        }

        private object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public Time SelectedTime
        {
            get => (Time)GetValue(SelectedTimeProperty);
            set => SetValue(SelectedTimeProperty, value);
        }

        public IEnumerable<Time> PossibleTimes
        {
            get => (IEnumerable<Time>)GetValue(PossibleTimesProperty);

            set => SetValue(PossibleTimesProperty, value);
        }

        public TimePicker()
        {
            // Assigned before InitializeComponent; OnIntervalChanged only touches dependency
            // properties, so it can run before the XAML parts exist.
            Interval = new TimePickerIntervalWrapper();
            Focusable = true;
            InitializeComponent();
            // Only the inner grid gets this control as its data context, so bindings placed on the
            // TimePicker itself still resolve against the parent's data context.
            GridRoot.DataContext = this;
        }

        private void OnIntervalChanged(DependencyPropertyChangedEventArgs c)
        {
            if (c.NewValue != null)
            {
                var list = Interval.GetPossibleTimes().ToList();
                var now = System.DateTime.Now;
                var time = new Time
                {
                    Hour = now.Hour,
                    Minute = now.Minute
                };
                // The current time is added even if the interval already yields it, so the list
                // can hold the same time twice.
                list.Add(time);

                // Example: interval times 09:00 and 09:30 at 09:17 give 09:00, 09:17, 09:30; the
                // query is deferred, so the list is sorted again on each enumeration.
                PossibleTimes = list.OrderBy(pt => pt.Hour).ThenBy(pt => pt.Minute);

                // Set after PossibleTimes, so the selected time is already among the choices when
                // EditValue updates.
                SelectedTime = time;
            }
        }

        public void SelectAll(bool select = true)
        {
            var comboBoxEdit = ComboBoxEdit;
            comboBoxEdit?.SelectAll(select);
        }

        private void OnSelectedTimeChanged(DependencyPropertyChangedEventArgs c)
        {
            var timeSpan = c.NewValue as Time;
            // A null SelectedTime leaves EditValue unchanged.
            if (timeSpan != null)
            {
                EditValue = timeSpan.ToString();
            }
        }
    }
}
