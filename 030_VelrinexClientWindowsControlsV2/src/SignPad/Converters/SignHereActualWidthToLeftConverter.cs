/*
 * Multi-binding converter that returns the left offset needed to centre a second element inside a
 * first, as half the difference between their two double widths.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;


namespace Velrinex.Client.Windows.ControlsV2.SignPad.Converters
{
    public class SignHereActualWidthToLeftConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            // Fewer than two values, or either one not a double, yields a boxed int 0.
            if (values.Count() < 2)
                return 0;
            if (values[0] is not double || values[1] is not double)
                return 0;
            var txbActualWidth = (double)values[0];
            var signHereActualWidth = (double)values[1];
            // For example, widths 300 and 100 give (300 - 100) / 2 = 100, and a wider second
            // element gives a negative offset.
            return (txbActualWidth - signHereActualWidth) / 2;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
