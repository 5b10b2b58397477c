using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.PivotGrid.Converters
{
    /// <summary>
    /// The converter the pivot grid's view declares among its resources; no binding of the view
    /// uses it, so it hands values on unchanged.
    /// </summary>
    public class ExpressionValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
