/*
 * Converts a date-interval measurement wrapper from the dashboard control namespace into the
 * matching wrapper from the date control namespace, and back, for WPF bindings. Both directions
 * keep only Week. Every other input, including null, an unrelated type or any other enum value,
 * becomes Day.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DashboardMeasurement = Velrinex.Client.Controls.Dashboard.Enumerables.DateIntervalMeasurement;
using DashboardMeasurementWrapper = Velrinex.Client.Controls.Dashboard.Wrappers.DateIntervalMeasurementWrapper;
using DateIntervalMeasurement = Velrinex.Client.Windows.ControlsV2.Date.Enumerables.DateIntervalMeasurement;
using DateIntervalMeasurementWrapper = Velrinex.Client.Windows.ControlsV2.Date.Wrappers.DateIntervalMeasurementWrapper;

// ReSharper disable once CheckNamespace
namespace Velrinex.Client.Windows.Controls.Version_2.Dashboard.Converters
{
    public class MeasurementValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a wrong type fails the pattern, so for example a plain string binds
            // as Day rather than throwing.
            if (value is not DashboardMeasurementWrapper date || date.Type != DashboardMeasurement.Week)
            {
                return new DateIntervalMeasurementWrapper
                {
                    Type = DateIntervalMeasurement.Day // set standard value to show entire text in control
                };
            }
            
            return new DateIntervalMeasurementWrapper
            {
                Type = DateIntervalMeasurement.Week
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Mirrors Convert, so a round trip keeps Week and turns any other measurement into
            // Day.
            if (value is not DateIntervalMeasurementWrapper date || date.Type != DateIntervalMeasurement.Week)
            {
                return new DashboardMeasurementWrapper
                {
                    Type = DashboardMeasurement.Day
                };
            }

            return new DashboardMeasurementWrapper
            {
                Type = DashboardMeasurement.Week
            };
        }
    }
}
