using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.XtraScheduler;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewSettingBars;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel;
public partial class CalendarViewModel : DependencyObject {
    /// <summary>
    /// Pending changes are reloaded before the null check, so they are applied even when the new
    /// model value is null. Any exception is logged and not rethrown.
    /// </summary>
    private async Task OnCalendarModelChangedAsync(DependencyPropertyChangedEventArgs e) {
        try {
            if(hasPendingChanges) {
                await ReloadAsync();
            }

            if(e.NewValue is null) return;

            var viewType = CurrentView.Type;

            if(viewType == SchedulerViewType.Day) {
                var settingBar = new DaySettingBar();
                settingBar.ViewModel = DaySettings;
                SettingBar = settingBar;
            } else if(viewType == SchedulerViewType.Timeline) {
                // Timeline reuses DaySettingBar but binds TimelineSettings, so the two views share
                // one bar type with separate settings.
                var settingBar = new DaySettingBar();
                settingBar.ViewModel = TimelineSettings;
                SettingBar = settingBar;
            } else {
                // Every other view type clears the bar.
                SettingBar = null;
            }
        } catch(Exception ex) {
            this.Error(ex, "Update values when ModelValueChanged");
        }
    }

    private async Task LoadEventsAsync() {
        try {
            // Fetching runs only when a view exists and changes are pending.
            if(CurrentView is null || !hasPendingChanges) return;

            await FetchEventsAsync(StartDate, EndDate);
        } catch(Exception ex) {
            this.Error(ex, "Update Events");
        }
    }

    private async Task RefreshAsync() {
        try {
            if(hasPendingChanges) {
                await ReloadAsync();
            }
        } catch(Exception ex) {
            this.Error(ex, "Update");
        }
    }
}
