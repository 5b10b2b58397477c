/*
 * Turns a bound value into display text, formatting a DateTime with the culture the binding
 * supplies.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class DateTimeToTextValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date)
            {
                return date.ToString(culture);
            }

            // Values other than DateTime use their own ToString, so a null value throws
            // NullReferenceException.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
