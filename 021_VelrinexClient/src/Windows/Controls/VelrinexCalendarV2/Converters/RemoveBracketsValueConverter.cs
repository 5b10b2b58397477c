using System;
using System.Globalization;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class RemoveBracketsValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects text wrapped in one leading and one trailing character, both removed.
            var appoitmentbody = value.ToString();
            if (!string.IsNullOrEmpty(value.ToString()))
            {
                // A single-character string throws here, because the length passed is negative.
                return appoitmentbody.Substring(1, appoitmentbody.Length - 1 - 1);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
