/*
 * Shows a bound number as a percentage with three decimals.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class IntToPercentValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // P3 multiplies by 100 and uses the current culture, not the culture argument: 0.25
            // gives 25.000 with that culture's percent sign.
            return string.Format("{0:P3}", value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
