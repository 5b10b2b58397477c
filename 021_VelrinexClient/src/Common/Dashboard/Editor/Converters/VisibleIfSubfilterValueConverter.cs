/*
 * WPF value converter that shows an element only when the bound row is a
 * TreeViewSubfilterViewModel or derives from it; other values, and null, give Collapsed.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Common.Dashboard.Editor.Converters
{
    public class VisibleIfSubfilterValueConverter : IValueConverter
    {
        #region Public

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TreeViewSubfilterViewModel)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only usable in one-way bindings, since converting back throws NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
