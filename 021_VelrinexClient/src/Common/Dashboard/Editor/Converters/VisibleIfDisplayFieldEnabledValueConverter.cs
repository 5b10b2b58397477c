/*
 * WPF value converter that shows an element only for the two field row view models that carry a
 * variable tree view, or for types derived from them; any other value, null included, gives
 * Collapsed.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Common.Dashboard.Editor.Converters
{
    public class VisibleIfDisplayFieldEnabledValueConverter : IValueConverter
    {
        #region Public

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TreeViewFieldWithVarTreeViewViewModel || value is TreeViewFieldWithValue2ModelWithVarTreeViewViewModel)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// One-way only: a binding that pushes a value back through this converter throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
