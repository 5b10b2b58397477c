using System;
using System.Globalization;
using DevExpress.XtraScheduler;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Wrappers;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Converters
{
    public class SelectedGroupingToSchedulerGroupTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a GroupWrapper, including null, gives a null group type.
            return value is GroupWrapper wrapper ? (SchedulerGroupType?)wrapper.Type : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the selected group type unchanged, or null for any other value.
            return value as SchedulerGroupType?;
        }
    }
}
