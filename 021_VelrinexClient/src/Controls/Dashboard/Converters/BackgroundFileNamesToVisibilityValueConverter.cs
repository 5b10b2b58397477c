/*
 * Turns a bound string sequence into Visible when it holds at least one entry. An empty sequence,
 * null or a non-string value gives Collapsed, and binding back is not supported.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class BackgroundFileNamesToVisibilityValueConverter : IValueConverter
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
