/*
 * Strips the first and last character from a bound value's text, for example "[Meeting]" becomes
 * "Meeting". Null, empty or one-character input gives an empty string, and "ab" gives an empty
 * string through the substring path.
 */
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
            // Any non-null value is turned into text through ToString before trimming.
            var appoitmentbody = value != null ? value.ToString() : null;
            if (!string.IsNullOrEmpty(appoitmentbody) && appoitmentbody.Length >= 2)
            {
                // Only strings of at least two characters reach here, so the length passed is never negative.
                return appoitmentbody.Substring(1, appoitmentbody.Length - 1 - 1);
            }
            else
            {
                // Covers null, empty and one-character input alike.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
