/*
 * Gives the width left after the columns: values[1] minus values[0], floored at zero, so 300 and
 * 120 give 180 while 100 and 120 give 0. Both values must be boxed doubles or the casts throw.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Velrinex.Client.Converters
{
    public class GridWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var widthsOfColumns = (double)values[0];
            var actualWidth = (double)values[1];
            var width =  actualWidth - widthsOfColumns;

            return width > 0 ? width : 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
