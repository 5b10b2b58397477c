/*
 * Makes a bound element visible only when the bound value is a non-empty ICollection, and
 * collapses it in every other case.
 */
namespace Velrinex.Client.Controls.Dashboard.Converters
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Windows;

    public class CollectionToVisibilityValueConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var source = value as ICollection;
            // A null value, a value that is not an ICollection (such as a lazy IEnumerable) and an
            // empty collection with Count 0 all fall through to Collapsed.
            if (source != null)
            {
                if (source.Count > 0)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
