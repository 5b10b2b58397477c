using System.Windows;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    /// <summary>
    /// The settings of the work week view; the view model creates it beside the day view's
    /// settings (DaySettingsViewModel). No settings bar of the work week view names a setting yet.
    /// </summary>
    public class WorkWeekSettingsViewModel : DependencyObject
    {
    }
}
