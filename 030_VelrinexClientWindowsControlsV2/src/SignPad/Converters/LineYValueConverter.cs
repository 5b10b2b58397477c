/*
 * Shifts a bound double coordinate back by 45 for a one-way WPF binding, so 200 becomes 155.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace Velrinex.Client.Windows.ControlsV2.SignPad.Converters
{
    public class LineYValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is double)
                return (double)value - 45;
            // Any non-double value, including null, yields a boxed int 0, and ConvertBack always
            // throws.
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
