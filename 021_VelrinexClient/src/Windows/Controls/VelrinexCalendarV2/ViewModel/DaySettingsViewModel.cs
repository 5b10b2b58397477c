/*
 * Stores a calendar day view's settings in WPF dependency properties and keeps two pairs of values
 * in step: the visible time-of-day range with the whole-hour selection start and end, and the time
 * scale as a TimeSpan with a minute count. Each change callback checks that the sender is this
 * view model, then calls an instance method that rewrites the partner property. A change on one
 * side therefore flows to the other. Changes to either selection bound or to the minute count also
 * raise SaveSettings.
 */
using DevExpress.XtraScheduler;
using System;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    public class DaySettingsViewModel : DependencyObject
	{
		public static readonly DependencyProperty TimeScaleProperty;
		/// <summary>
		/// Holds the time scale in minutes as an untyped object, so it accepts an int or a double;
		/// it is registered and exposed only privately.
		/// </summary>
		private static readonly DependencyProperty TimeScaleValueProperty;
		public static readonly DependencyProperty VisibleTimeProperty;
		public static readonly DependencyProperty TimeIntervalSelectionStartProperty;
		public static readonly DependencyProperty TimeIntervalSelectionEndProperty;

        static DaySettingsViewModel()
        {
			TimeScaleProperty = DependencyProperty.Register(nameof(TimeScale), typeof(TimeSpan), typeof(DaySettingsViewModel), new PropertyMetadata(TimeScaleProperty_PropertyChanged));
			TimeIntervalSelectionStartProperty = DependencyProperty.Register(nameof(TimeIntervalSelectionStart), typeof(double), typeof(DaySettingsViewModel), new PropertyMetadata(TimeIntervalSelectionStart_PropertyChanged));
			TimeIntervalSelectionEndProperty = DependencyProperty.Register(nameof(TimeIntervalSelectionEnd), typeof(double), typeof(DaySettingsViewModel), new PropertyMetadata(TimeIntervalSelectionEndProperty_PropertyChanged));
			VisibleTimeProperty = DependencyProperty.Register(nameof(VisibleTime), typeof(TimeOfDayInterval), typeof(DaySettingsViewModel), new PropertyMetadata(VisibleTime_PropertyChanged));
			TimeScaleValueProperty = DependencyProperty.Register(nameof(TimeScaleValue), typeof(object), typeof(DaySettingsViewModel), new PropertyMetadata(TimeScaleValueProperty_PropertyChanged));
        }

        public DaySettingsViewModel()
        {
			// Setting this runs the VisibleTime callback, which also sets the selection start and
			// end to 6 and 20 before any handler can subscribe to SaveSettings.
			VisibleTime = new TimeOfDayInterval(new TimeSpan(6, 0, 0), new TimeSpan(20, 0, 0));
			// Starts a round trip: 30 becomes a 30-minute TimeScale, whose callback writes
			// TotalMinutes back as the double 30.0.
			TimeScaleValue = 30;
        }

		#region Events
		/// <summary>
		/// Raised with a new RoutedEventArgs after a selection bound or the minute count changes;
		/// the sender is this view model.
		/// </summary>
		public event RoutedEventHandler SaveSettings;
		#endregion

		#region Methods

		private void ObtainTimeScaleValueFromTimeScale()
		{
			// TotalMinutes is a double and keeps fractions, so a 90-second scale stores 1.5.
			this.TimeScaleValue = this.TimeScale.TotalMinutes;
		}

		protected virtual void OnSaveSettings(RoutedEventArgs e)
		{
			this.SaveSettings?.Invoke(this, e);
		}

		#endregion

		#region The Properties
		public double TimeIntervalSelectionEnd
        {
            get => (double)GetValue(TimeIntervalSelectionEndProperty);
            set => SetValue(TimeIntervalSelectionEndProperty, value);
        }

		public double TimeIntervalSelectionStart
        {
            get => (double)GetValue(TimeIntervalSelectionStartProperty);
			set
			{
				SetValue(TimeIntervalSelectionStartProperty, value);
			}
        }

        public TimeOfDayInterval VisibleTime
        {
            get => (TimeOfDayInterval)GetValue(VisibleTimeProperty);
            set => SetValue(VisibleTimeProperty, value);
        }

		private object TimeScaleValue
		{
			get => GetValue(TimeScaleValueProperty);
			set => SetValue(TimeScaleValueProperty, value);
		}

		public TimeSpan TimeScale
        {
            get => (TimeSpan)GetValue(TimeScaleProperty);
            set => SetValue(TimeScaleProperty, value);
        }

		#endregion

		#region Event-Handler

		private static void TimeScaleProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DaySettingsViewModel viewModel))
				return;
			viewModel.ObtainTimeScaleValueFromTimeScale();
		}

		private static void TimeScaleValueProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DaySettingsViewModel viewModel))
				return;
			viewModel.ObtainTimeScaleFromTimeScaleValue(e);
		}

		private static void TimeIntervalSelectionEndProperty_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DaySettingsViewModel viewModel))
				return;
			viewModel.CorrectTimeIntervalSelectionEnd(e);
		}

		private static void TimeIntervalSelectionStart_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DaySettingsViewModel viewModel))
				return;
			viewModel.CorrectTimeIntervalSelectionStart(e);
		}

		private static void VisibleTime_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DaySettingsViewModel viewModel))
				return;
			viewModel.CorrectTimeIntervalSelection(e);
		}

		private void CorrectTimeIntervalSelection(DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
				return;
			// Start uses the hours component, but End uses TotalHours truncated to an int, so an
			// end of 24:00 gives 24 rather than 0, and 20:30 gives 20.
			this.TimeIntervalSelectionStart = this.VisibleTime.Start.Hours;
			this.TimeIntervalSelectionEnd = (int)this.VisibleTime.End.TotalHours;
		}

		private void CorrectTimeIntervalSelectionStart(DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null)
				this.VisibleTime = new TimeOfDayInterval(new TimeSpan(0, Convert.ToInt32(this.TimeIntervalSelectionStart), 0, 0), new TimeSpan(0, (int)this.VisibleTime.End.TotalHours, 0, 0));
			this.OnSaveSettings(new RoutedEventArgs());
		}

		private void CorrectTimeIntervalSelectionEnd(DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null)
				this.VisibleTime = new TimeOfDayInterval(new TimeSpan(0, this.VisibleTime.Start.Hours, 0, 0), new TimeSpan(0, Convert.ToInt32(this.TimeIntervalSelectionEnd), 0, 0));
			this.OnSaveSettings(new RoutedEventArgs());
		}

		private void ObtainTimeScaleFromTimeScaleValue(DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null)
				this.TimeScale = new TimeSpan(0, 0, Convert.ToInt32(this.TimeScaleValue), 0);
			this.OnSaveSettings(new RoutedEventArgs());
		}
        #endregion
    }
}
