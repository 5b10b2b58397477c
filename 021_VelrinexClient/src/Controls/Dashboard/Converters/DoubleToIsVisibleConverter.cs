/*
 * Turns a bound double into a bool that is true for any nonzero number.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DoubleToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast accepts only a boxed double, so an int or null throws. NaN counts
            // as nonzero and gives true.
            return (double)value != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
