/*
 * Turns a bound DatabaseObjectModel into its GUID for one-way WPF bindings; ConvertBack throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Common.Models;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DatabaseObjectModelToGuidValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, including null, yields null rather than an exception.
            if (value is not DatabaseObjectModel model)
                return null;

            return model.GUID;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
