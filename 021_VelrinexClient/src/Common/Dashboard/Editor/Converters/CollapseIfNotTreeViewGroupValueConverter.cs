/*
 * WPF value converter that shows an element only for a tree-view group row: a
 * TreeViewGroupViewModel, or any type derived from it, gives Visible, and anything else, null
 * included, gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Common.Dashboard.Editor.Converters
{
    public class CollapseIfNotTreeViewGroupValueConverter : IValueConverter
    {
        #region Public

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView.TreeViewGroupViewModel)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Only the one-way direction exists; a binding that writes back through this converter
        /// throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
