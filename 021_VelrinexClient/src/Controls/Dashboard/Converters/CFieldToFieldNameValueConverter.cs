/*
 * Value converter for WPF bindings that turns a bound cField into its Name for display and yields
 * null for anything else. Converting back is refused.
 */
using Velrinex.Database;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    internal class CFieldToFieldNameValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            cField field = value as cField;
            // A null or non-cField value gives null rather than an empty string.
            if (field == null)
            {
                return null;
            }

            return field.Name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
