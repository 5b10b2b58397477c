/*
 * Decides whether an element tied to one group of list-tile data sources is shown, where the
 * converter parameter names the group and the bound value is a ListTileSourceWrapper. "Database"
 * matches Sql; "Api" matches LuaSql or LuaDataTable; "Object" matches DatabaseObject. Anything
 * else, including a missing parameter or a non-wrapper value, collapses the element.
 */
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
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListTileSourceWrapper tileSourceWrapper = value as ListTileSourceWrapper;
            if (tileSourceWrapper == null || parameter is null)
                return Visibility.Collapsed;
            // The parameter is compared by exact, case-sensitive string equality, so "database" or
            // "API" collapse the element.
            string str = parameter.ToString();
            if (str == "Database")
            {
                if (tileSourceWrapper.Type == ListTileSource.Sql)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            if (str == "Api")
            {
                if (tileSourceWrapper.Type == ListTileSource.LuaSql)
                    return Visibility.Visible;
                if (tileSourceWrapper.Type == ListTileSource.LuaDataTable)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
            // Any parameter other than the three names collapses the element no matter what source
            // type is set.
            if (!(str == "Object"))
                return Visibility.Collapsed;
            if (tileSourceWrapper.Type == ListTileSource.DatabaseObject)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
