/*
 * Reacts to calendar model changes by reloading any pending changes and then showing a settings
 * bar that fits the selected view type. It also fetches events for the current date range and
 * refreshes, both only when changes are pending. Each method logs exceptions instead of passing
 * them on to the caller.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.XtraScheduler;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewSettingBars;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel;
public partial class CalendarViewModel : DependencyObject {
    private async Task OnCalendarModelChangedAsync(DependencyPropertyChangedEventArgs e) {
        try {
            // The reload runs before the null check, so pending changes are applied even when the
            // model is cleared.
            if(hasPendingChanges) {
                await Reload(null, null);
            }

            if(e.NewValue is null) return;

            var viewType = SelectedView.Type;

            // Day and Timeline views both get a DaySettingBar and differ only in the bound
            // settings; any other view type clears the bar.
            if(viewType == SchedulerViewType.Day) {
                var settingBar = new DaySettingBar();
                settingBar.ViewModel = DaySettings;
                ActualViewSettingsBar = settingBar;
            } else if(viewType == SchedulerViewType.Timeline) {
                var settingBar = new DaySettingBar();
                settingBar.ViewModel = TimelineSettings;
                ActualViewSettingsBar = settingBar;
            } else {
                ActualViewSettingsBar = null;
            }
        } catch(Exception ex) {
            this.LogError(ex, "Update values when ModelValueChanged");
        }
    }

    private async Task LoadEventsAsync() {
        try {
            // Without a selected view or pending changes nothing is fetched, so repeated calls
            // stay cheap.
            if(SelectedView is null || !hasPendingChanges) return;

            await FetchEventsAsync(StartDate, EndDate);
        } catch(Exception ex) {
            this.LogError(ex, "Update Events");
        }
    }

    private async Task RefreshAsync() {
        try {
            if(hasPendingChanges) {
                await Reload(null, null);
            }
        } catch(Exception ex) {
            this.LogError(ex, "Update");
        }
    }
}
