/*
 * Decides whether an edit icon is shown for a SettingType. It passes a string tied to that type to
 * the Reserve extension and maps the boolean answer to Visible or Collapsed. No state is kept, so
 * every binding update for those types calls Reserve again.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class FilterTypeEditIconToVisibilityValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value that is not a SettingType hides the icon.
            if (value is not SettingType type) return Visibility.Collapsed;
            switch (type)
            {
                case SettingType.TILES: return "VelrinexFlow.xml".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                case SettingType.DASHBOARDS: return "flx_explorer.xml".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                case SettingType.VARIABLES:  return "flx_fxeditor.xml".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                // GRID, DETAILVIEW and PIVOTGRID never show the icon and skip Reserve entirely.
                case SettingType.GRID: return Visibility.Collapsed;
                case SettingType.DETAILVIEW: return Visibility.Collapsed;
                case SettingType.FILTERS: return "".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                case SettingType.DESKTOP_EXTENSIONS: return "".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                case SettingType.REPORTS: return "".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                case SettingType.PIVOTGRID: return Visibility.Collapsed;
                case SettingType.EXPRESSION_FIELDS: return "".Reserve() ? Visibility.Visible : Visibility.Collapsed;
                case SettingType.SUMMARY_EXTENSIONS: return "flx_expressions.xml".Reserve() ? Visibility.Visible : Visibility.Collapsed;
            }
            // A SettingType value not listed in the switch, such as an undefined number cast to
            // the enum, also collapses.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
