/*
 * Formats a bound DateTime as a day-view header showing the full weekday name and two-digit day,
 * using the thread's current culture rather than the binding's culture argument.
 */
using System;
using System.Globalization;
using System.Linq;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class CustomDayViewHeaderValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cultureString = CultureInfo.CurrentCulture.Name;
            // Any culture name containing the substring "de", such as "de-DE" or "de-CH", is
            // swapped for "de-AT".
            cultureString = cultureString.Contains("de") ? "de-AT" : cultureString;
            var fmtCulture = new CultureInfo(cultureString);

            // A value that is not a DateTime throws InvalidCastException here.
            var date = (DateTime)value;
            return date.ToString("dddd, dd", fmtCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
