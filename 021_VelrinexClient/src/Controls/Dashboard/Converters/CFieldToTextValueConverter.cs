/*
 * Value converter for WPF bindings that shows a bound cField by its Caption. Converting back
 * throws NotSupportedException.
 */
using Velrinex.Database;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class CFieldToTextValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            cField field = value as cField;
            // Unlike the field-name converter, a null or non-cField value becomes an empty string,
            // so bound text is cleared instead of receiving null.
            if (field == null)
            {
                return string.Empty;
            }

            return field.Caption;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
