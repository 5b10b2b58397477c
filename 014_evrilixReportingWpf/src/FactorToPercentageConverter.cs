/*
 * Turns a numeric factor into percent text for a WPF binding and back again: 0.125 is multiplied
 * by 100, rounded to one decimal and shown as "12.5%". Both directions format and parse with the
 * thread's current culture, so the decimal separator can differ.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace evrilix.Reporting.Wpf
{
    class FactorToPercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; an int or null fails this cast.
            double convertNumber = ((double)value) * 100;
            return string.Format("{0}%", System.Math.Round(convertNumber, 1) );
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convert = value.ToString();
            // The last character, if any, is always dropped as the "%"; "150%" gives 1.5, and unparsable
            // text falls back to 1.
            if (convert.Length > 0)
                convert = convert.Substring(0, convert.Length - 1);

            double convertResult = 0;
            try
            {
                convertResult = System.Convert.ToDouble(convert);
            }
            catch (System.FormatException)
            {
                return 1;
            }
            return convertResult / 100;
        }
    }
}
