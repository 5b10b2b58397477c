/*
 * Turns a check-update state into a visibility, showing an element only when the bound state
 * equals the state given as the converter parameter and collapsing it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.Version_2.InfoBox
{
    public class CheckUpdateUIStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var state = (CheckUpdateUIState)value;
            var myState = (CheckUpdateUIState)parameter;
            if (state == myState)
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Only one-way bindings are supported; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
