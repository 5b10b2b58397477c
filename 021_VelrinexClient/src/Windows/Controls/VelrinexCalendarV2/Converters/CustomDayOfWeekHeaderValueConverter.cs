/*
 * Supplies day-of-week header text for the calendar control as a one-way WPF binding converter. It
 * maps each DayOfWeek value to the matching Lng.Days entry, and it does not support converting
 * back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class CustomDayOfWeekHeaderValueConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing needs a boxed DayOfWeek: a null value throws NullReferenceException and any
            // other type throws InvalidCastException.
            var dayOfWeek = (DayOfWeek)value;
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return Lng.Days.Monday;
                case DayOfWeek.Tuesday:
                    return Lng.Days.Tuesday;
                case DayOfWeek.Wednesday:
                    return Lng.Days.Wednesday;
                case DayOfWeek.Thursday:
                    return Lng.Days.Thursday;
                case DayOfWeek.Friday:
                    return Lng.Days.Friday;
                case DayOfWeek.Saturday:
                    return Lng.Days.Saturday;
                case DayOfWeek.Sunday:
                    return Lng.Days.Sunday;
            }
            // Reached only for numeric values outside the seven named members, such as
            // (DayOfWeek)7.
            return string.Empty;
        }
        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Headers are display-only, so two-way bindings to this converter fail.
            throw new NotSupportedException();
        }
    }
}
