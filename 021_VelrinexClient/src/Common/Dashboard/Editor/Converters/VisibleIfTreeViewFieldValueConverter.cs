/*
 * WPF value converter that shows an element only for a TreeViewFieldViewModel row, including any
 * view model derived from it; other rows and null give Collapsed.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Common.Dashboard.Editor.Converters
{
    public class VisibleIfTreeViewFieldValueConverter : IValueConverter
    {
        #region Public

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is TreeViewFieldViewModel)
            {                
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// No reverse conversion exists: a binding that writes back through it throws
        /// NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
