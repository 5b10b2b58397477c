using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The converter the desktop's view names BooleanNegationConverter (its command and border
    /// styles test HasBackgroundPictureOverlay negated): true gives false and false gives true, both
    /// ways; a value that is not a bool is handed on unchanged.
    /// </summary>
    public class BooleanNegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }
    }
}
