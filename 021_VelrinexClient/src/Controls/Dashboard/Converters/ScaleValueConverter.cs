/*
 * Normalizes a scale factor so that callers can divide by it, turning any value that is not a
 * usable positive double into 1.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class ScaleValueConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            double d;

            if ( !( value is double ) )
            {
                return 1.0;
            }
            d = (double) value;
            // Catches zero and negative values, including negative infinity, while positive
            // infinity passes through unchanged.
            if ( d <= double.Epsilon )
            {
                return 1.0;
            }
            // NaN compares false with <=, so it needs its own check.
            if ( double.IsNaN( d ) )
            {
                return 1.0;
            }
            return d;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture ) => throw new NotSupportedException ();
    }
}
