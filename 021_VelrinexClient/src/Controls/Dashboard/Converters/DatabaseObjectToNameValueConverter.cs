/*
 * Maps a bound DatabaseObjectModel to its Name for one-way display, giving the same result as
 * DatabaseObjectModelToTextValueConverter; ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Common.Models;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class DatabaseObjectToNameValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not a model, null included, becomes an empty string.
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
