/*
 * Makes an element visible only when the bound value is a string sequence with at least one entry.
 * Null, empty or non-string values collapse it, and ConvertBack always throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class BackgroundFileNamesToMenuBackgroundSettingsVisibilityValueConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var arr = value as IEnumerable<string>;
            return arr != null && arr.Any() ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
