/*
 * Passes the binding value through unchanged in both directions, leaving the source and the target
 * with the same object.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.ControlsV2.Common.Converters;

public class TestValueConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
        return value;
    }
}
