/*
 * Divides a size binding (values[0]) by a scale binding (values[1]), normalizing the scale through
 * ScaleValueConverter first.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class ScaleToSizeMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double size;
            if(values[0] is double sizeValue)
            {
                size = sizeValue;
            }
            else
            {
                // A size that is not a double yields NaN rather than a number.
                return double.NaN;
            }

            double scale;
            if (values[1] is double scaleValue)
            {
                scale = scaleValue;
            }
            else
            {
                return size;
            }


            // ScaleValueConverter turns zero, negative or NaN scales into 1, so a size of 200 with
            // a scale of 2 gives 100, while a scale of 0 gives 200 instead of dividing by zero.
            scale = (double)new ScaleValueConverter().Convert(scale, typeof(double), null, null);
            return size * 1.0 / scale;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
