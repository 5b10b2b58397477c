/*
 * WPF value converter that hides an element for group and subfilter rows: a TreeViewGroupViewModel
 * or TreeViewSubfilterViewModel, or anything derived from them, gives Collapsed, and every other
 * value, null included, gives Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Common.Dashboard.Editor.Converters
{
    public class CollapseIfTreeViewGroupOrSubfilterValueConverter : IValueConverter
    {
        #region Public

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView.TreeViewGroupViewModel || value is Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView.TreeViewSubfilterViewModel)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        /// <summary>
        /// Conversion runs one way only; writing back through the binding throws
        /// NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
