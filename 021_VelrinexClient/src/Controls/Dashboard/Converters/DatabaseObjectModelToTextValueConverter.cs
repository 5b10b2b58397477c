/*
 * Shows a bound DatabaseObjectModel as its Name in one-way WPF bindings; binding back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Common.Models;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DatabaseObjectModelToTextValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a model shows as an empty string, so this branch never
            // hands the target null.
            if (value is not DatabaseObjectModel model)
                return string.Empty;

            return model.Name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
