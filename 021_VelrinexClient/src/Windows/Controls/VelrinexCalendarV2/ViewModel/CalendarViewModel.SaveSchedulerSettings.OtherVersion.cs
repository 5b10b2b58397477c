/*
 * Saves the calendar's scheduler view settings and any unsaved appointment changes.
 * SaveSchedulerSettingsAsync copies the view type, grouping, start and end positions and start day
 * into a writer, then runs the write on a thread-pool thread. The other two methods call
 * SaveChangesAsync only when hasPendingChanges is set, and they log failures instead of rethrowing
 * them.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    public partial class CalendarViewModel : DependencyObject
    {
        private async Task SaveSchedulerSettingsAsync()
        {
            // Every value is read here, before Task.Run, so the background write works from a
            // snapshot and does not touch view-model members off the calling thread.
            var settingsWriter = new SchedulerSettingsWriter
            {
                Owner = this,
                ViewType = View?.Type,
                ServerConnector = ServerConnector,
                GroupBy = GroupType,
                VerticalOffset = StartPosition.Y,
                HorizontalOffset = StartPosition.X,
                StartTime = StartPosition.Time,
                Width = EndPosition.X,
                Height = EndPosition.Y,
                EndTime = EndPosition.Time,
                StartDayIndex = StartDayIndex
            };

            await Task.Run(new Action(settingsWriter.WriteSettings));
        }

        private async Task SavePendingChangesAsync()
        {
            try
            {
                if (hasPendingChanges)
                {
                    await SaveChangesAsync();
                }
            }
            catch (Exception e)
            {
                this.LogError(e, "The pending calendar changes could not be saved.");
            }
        }

        private async Task SaveChangesAndReloadAsync()
        {
            try
            {
                if (hasPendingChanges)
                {
                    await SaveChangesAsync();
                }

                // The reload runs even when nothing was pending. A failed save jumps to the catch,
                // so no reload happens after it.
                await LoadAppointmentsAsync(null, null);
            }
            catch (Exception e)
            {
                this.LogError(e, "The calendar could not be updated.");
            }
        }
    }
}
