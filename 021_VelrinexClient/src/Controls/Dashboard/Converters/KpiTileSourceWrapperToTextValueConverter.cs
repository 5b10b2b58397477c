/*
 * Produces the text shown for a KPI tile source by passing a KpiTileSourceWrapper to
 * DialogHandler.Invoke with Slot01.
 */
namespace Velrinex.Client.Controls.Dashboard.Converters
{
    using System;
    using System.Globalization;

    using Velrinex.Client.Controls.Dashboard.Wrappers;

    internal class KpiTileSourceWrapperToTextValueConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any value that is not a KpiTileSourceWrapper both give an empty string, so
            // the bound text is blank rather than null.
            if (value == null)
            {
                return string.Empty;
            }

            var source = value as KpiTileSourceWrapper;
            if (source == null)
            {
                return string.Empty;
            }

            return DialogHandler.Invoke(source, DialogHandler.Slot01);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
