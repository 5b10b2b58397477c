/*
 * Binds a file path to just its name, so C:\data\report.xlsx becomes report.xlsx. A null value
 * passes null to Path.GetFileName, which returns null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class FilePathToFileNameValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Path.GetFileName(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
