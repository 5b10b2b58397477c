using DevExpress.Xpf.Scheduler;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2
{
    /// <summary>
    /// Opens the record form of an appointment the calendar itself hands over (a new one spanning
    /// the selected interval, or the first selected one), the same way as when the scheduler asks
    /// for its edit form.
    /// </summary>
    internal static class JournalCalendarHelper
    {
        public static void AddNew(object sender, CalendarV2 calendar, EditAppointmentFormEventArgs e)
        {
            calendar.ShowAppointmentForm(sender, e);
        }
    }
}
