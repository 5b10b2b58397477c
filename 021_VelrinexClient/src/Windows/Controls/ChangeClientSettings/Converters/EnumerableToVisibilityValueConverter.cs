/*
 * Turns a bound collection into a Visibility for one-way WPF bindings, making the element visible
 * only when the collection holds at least one item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.ChangeClientSettings.Converters
{
    public class EnumerableToVisibilityValueConverter : IValueConverter
    {
        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or one that is not an ICollection, gives a null Count, and null > 0 is
            // false, so it collapses just like an empty list.
            return (value as ICollection)?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion // Methods
    }
}
