/*
 * Passes a bound value through unchanged and substitutes the converter parameter's text when the
 * value is null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DefaultTextValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If both value and parameter are null, parameter.ToString() throws
            // NullReferenceException.
            return value ?? parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
