/*
 * Maps a bound value to Visibility, collapsing only for an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.Version_2.InfoBox
{
    internal class StringIsEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-string values and non-empty strings all fail the empty-string pattern and
            // give Visible, so a null text still shows.
            return value is not string { Length: <= 0 } ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
