/*
 * Builds a timeline header from a start date, an end date and a third value that only gates the
 * output. The format depends on the length of the span in days. Long spans show month and year,
 * multi-day spans show both ends, and shorter spans show one date.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class CustomTimLineViewHeaderValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null third value yields an empty header. Otherwise that value is never read.
            if (values[2] == null)
            {
                return string.Empty;
            }
            else
            {
                var fmtCulture = new CultureInfo(CultureInfo.CurrentCulture.Name);

                var date = (DateTime)values[0];
                var dateEnd = (DateTime)values[1];
                var span = dateEnd - date;
                var diff = span.TotalDays;

                // Spans of 365 days or more and spans of 28 days or more give the same
                // month-and-year text.
                if (diff >= 365)
                {
                    return date.ToString("MMMM yyyy", fmtCulture);
                }
                else if (diff >= 28)
                {
                    return date.ToString("MMMM yyyy", fmtCulture);
                }
                else if (diff > 1)
                {
                    // For a seven-day span, TotalDays is 7, so both ends are shown as day,
                    // abbreviated month and year, joined by " - ".
                    return date.ToString("d. MMM yyyy", fmtCulture) + " - " + dateEnd.ToString("d. MMM yyyy", fmtCulture);
                }
                else if (diff == 1 && span.Hours == 0)
                {
                    // Only a span of exactly one day, with TotalDays equal to 1.0, reaches this
                    // branch.
                    return date.ToString("ddd dd, MMMM yyyy", fmtCulture);
                }

                // Spans shorter than a day, such as 12 hours (TotalDays 0.5), and negative spans
                // fall through to this compact form.
                return date.ToString("ddd,d.M.yyyy", fmtCulture);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
