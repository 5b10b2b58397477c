/*
 * Makes an element visible only when the bound string sequence has two or more entries, so one
 * file gives Collapsed and two give Visible. ConvertBack always throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class BackgroundFileNamesToRotateMinuteVisibilityValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var arr = value as IEnumerable<string>;
            // Count() walks the whole sequence unless it is a collection. A null or non-string
            // value counts as zero.
            return arr != null && arr.Count() > 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
