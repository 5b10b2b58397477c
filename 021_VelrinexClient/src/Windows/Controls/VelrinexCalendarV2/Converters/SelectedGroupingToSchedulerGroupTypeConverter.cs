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
            // The selected group type is wrapped back into a GroupWrapper, or null for any other value.
            return value is SchedulerGroupType groupType ? (GroupWrapper)groupType : null;
        }
    }
}
