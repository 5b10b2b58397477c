/*
 * Connects a ViewWrapper selection to a scheduler's active view type in both directions. A wrapper
 * maps to its Type, and a view type maps back through the conversion ViewWrapper defines. Any
 * other value gives null both ways.
 */
using System;
using System.Globalization;
using DevExpress.XtraScheduler;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class SelectedViewWrapperToActiveViewTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is boxed as a nullable SchedulerViewType, so a non-wrapper value yields
            // null.
            return value is ViewWrapper wrapper ? (SchedulerViewType?)wrapper.Type : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SchedulerViewType viewType)
            {
                // This relies on an explicit conversion from SchedulerViewType to ViewWrapper.
                return (ViewWrapper)viewType;
            }

            return null;
        }
    }
}
