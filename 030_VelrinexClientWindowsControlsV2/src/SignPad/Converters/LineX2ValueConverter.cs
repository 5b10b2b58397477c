/*
 * Shifts a bound double coordinate back by 10 for a one-way WPF binding, so 200 becomes 190.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace Velrinex.Client.Windows.ControlsV2.SignPad.Converters
{
    public class LineX2ValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is double)
                return (double)value - 10;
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
