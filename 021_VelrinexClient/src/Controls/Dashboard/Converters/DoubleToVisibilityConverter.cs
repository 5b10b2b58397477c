/*
 * Shows a target when a bound double is nonzero and collapses it when the double is zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DoubleToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed double unboxes here, so null or another numeric type throws. Collapsed,
            // unlike Hidden, also frees the element's layout space.
            return (double)value != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
