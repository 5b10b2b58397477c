/*
 * Computes a date that lies a given number of days or weeks from a base date and exposes it for
 * binding. Value, SelectedMeasurement and BaseDate are dependency properties, and each one's
 * change callback calls RecalculateCurrentDate, which writes CalculatedDate with the time removed.
 * PossibleMeasurements is filled from the wrapper's list when the control is built, and the XAML
 * grid binds to the control itself.
 */
using Velrinex.Client.Windows.ControlsV2.Date.Enumerables;
using Velrinex.Client.Windows.ControlsV2.Date.Wrappers;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.ControlsV2.Date
{
    /// <summary>
    /// Interaction logic for RelativeDateControl.xaml
    /// </summary>
    public partial class RelativeDateControl : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(decimal), typeof(RelativeDateControl), new PropertyMetadata(OnValueChanged));

        public static readonly DependencyProperty SelectedMeasurementProperty = DependencyProperty.Register(nameof(SelectedMeasurement), typeof(DateIntervalMeasurementWrapper), typeof(RelativeDateControl), new PropertyMetadata(OnSelectedMeasurementChanged));
        public static readonly DependencyProperty BaseDateProperty = DependencyProperty.Register(nameof(BaseDate), typeof(DateTime), typeof(RelativeDateControl), new PropertyMetadata(OnBaseDateChanged));
        /// <summary>
        /// Has no change callback, so it serves as the output; RecalculateCurrentDate rewrites it
        /// whenever one of the three inputs changes.
        /// </summary>
        public static readonly DependencyProperty CalculatedDateProperty = DependencyProperty.Register(nameof(CalculatedDate), typeof(DateTime), typeof(RelativeDateControl));

        public decimal Value
        {
            get => (decimal)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        
        /// <summary>
        /// Set once in the constructor and never replaced, so the get-only property needs no change
        /// notification.
        /// </summary>
        private readonly ObservableCollection<DateIntervalMeasurementWrapper> possibleMeasurements;
        public ObservableCollection<DateIntervalMeasurementWrapper> PossibleMeasurements => possibleMeasurements;

        public DateIntervalMeasurementWrapper SelectedMeasurement
        {
            get => (DateIntervalMeasurementWrapper)GetValue(SelectedMeasurementProperty);
            set => SetValue(SelectedMeasurementProperty, value);
        }

        public DateTime BaseDate
        {
            get => (DateTime)GetValue(BaseDateProperty);
            set => SetValue(BaseDateProperty, value);
        }

        public DateTime CalculatedDate
        {
            get => (DateTime)GetValue(CalculatedDateProperty);
            set => SetValue(CalculatedDateProperty, value);

        }

        private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is RelativeDateControl control)
            {
                control.RecalculateCurrentDate();
            }
        }

        private static void OnSelectedMeasurementChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is RelativeDateControl control)
            {
                control.RecalculateCurrentDate();
            }
        }

        private static void OnBaseDateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (sender is RelativeDateControl control)
            {
                control.RecalculateCurrentDate();
            }
        }

        private void RecalculateCurrentDate()
        {
            // With no measurement selected there is no unit to apply, and CalculatedDate keeps its
            // previous value (the default DateTime at first).
            if (SelectedMeasurement is null) return;

            // If the type matches neither case below, this stays current, and CalculatedDate
            // becomes today rather than an offset from BaseDate.
            var newDate = DateTime.Now;
            switch (SelectedMeasurement.Type)
            {
                case DateIntervalMeasurement.Day:
                    newDate = BaseDate.AddDays((double)Value);
                    break;
                case DateIntervalMeasurement.Week:
                    // Weeks become days: Value 2 gives AddDays(14), and Value 0.5 adds 3.5 days.
                    newDate = BaseDate.AddDays((double)Value * 7);
                    break;
            }


            // Rebuilding from year, month and day drops the time of day, so Value 1.5 in days from
            // midnight still yields the next day's date.
            CalculatedDate = new DateTime(newDate.Year, newDate.Month, newDate.Day);
        }

        public RelativeDateControl()
        {
            // Filled before InitializeComponent, so the list already exists when the XAML loads.
            possibleMeasurements = new ObservableCollection<DateIntervalMeasurementWrapper>(DateIntervalMeasurementWrapper.GetPossibleDateIntervalMeasurements());
            InitializeComponent();
            // Only the grid gets this control as DataContext; the UserControl keeps the
            // DataContext it inherits.
            GridRoot.DataContext = this;
        }
    }
}
