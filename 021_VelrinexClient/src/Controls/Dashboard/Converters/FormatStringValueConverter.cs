/*
 * Formats a bound value with the format text passed as the converter parameter. When the value's
 * text reads as a number, the parsed double is formatted instead of the original object.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Extensions;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class FormatStringValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                double val;
                // Text that does not parse, such as "abc", is formatted as the original object.
                // With a null or empty parameter, the value is returned unchanged.
                if (!double.TryParse(value.ToString(), out val)) return !string.IsNullOrEmpty(parameter?.ToString()) ? parameter.ToString().FormatString(value) : value;
                return !string.IsNullOrEmpty(parameter?.ToString()) ? parameter.ToString().FormatString(val) : value;
            }
            catch (Exception e)
            {
                // A null value fails at value.ToString() and lands here, so it is logged and
                // returned as null.
                this.Error("Convert", e);
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
