using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class ValueSourceToVisibilityValueConverter : IValueConverter
    {
        /// <summary>
        /// Shows an editor field only for particular list tile sources. The ConverterParameter
        /// selects which group of sources the field belongs to.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListTileSourceWrapper tileSourceWrapper = value as ListTileSourceWrapper;
            // A missing parameter or a value that is not a ListTileSourceWrapper always hides the
            // field.
            if (tileSourceWrapper == null || parameter is null)
                return (object)Visibility.Collapsed;
            // The parameter is matched by exact, case-sensitive string comparison against
            // "Database", "Api" and "Object"; any other text hides the field.
            string str = parameter.ToString();
            if (str == "Database")
            {
                if (tileSourceWrapper.Type == ListTileSource.Sql)
                    return (object)Visibility.Visible;
                return (object)Visibility.Collapsed;
            }
            if (str == "Api")
            {
                // The "Api" group covers two sources, LuaSql and LuaDataTable.
                if (tileSourceWrapper.Type == ListTileSource.LuaSql)
                    return (object)Visibility.Visible;
                if (tileSourceWrapper.Type == ListTileSource.LuaDataTable)
                    return (object)Visibility.Visible;
                return (object)Visibility.Collapsed;
            }
            if (!(str == "Object"))
                return (object)Visibility.Collapsed;
            if (tileSourceWrapper.Type == ListTileSource.DatabaseObject)
                return (object)Visibility.Visible;
            return (object)Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
