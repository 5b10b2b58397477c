using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.PivotGrid.Converters
{
    /// <summary>
    /// The converter the pivot grid's view names InverseBoolToVisibilityConverter: the grid is
    /// collapsed while the chart is shown (IsChartVisible true) and visible otherwise. Back,
    /// Visible gives false.
    /// </summary>
    public class InverseBoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is Visibility v && v == Visibility.Visible);
        }
    }
}
