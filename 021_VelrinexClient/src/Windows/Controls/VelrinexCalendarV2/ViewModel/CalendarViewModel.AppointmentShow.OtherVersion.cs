/*
 * Builds an AppointmentModel from a scheduler appointment and passes it to AppointmentEdit with
 * the shared ServerConnection. It also loads appointments for a set of users by requesting regular
 * and observation appointments for the same range, then merging both into one list.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
    using DevExpress.Mvvm;
    using DevExpress.XtraScheduler;
    using Helpers;
    using Models;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Types;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    public partial class CalendarViewModel : DependencyObject
    {
        public virtual async Task AppointmentShow(DevExpress.XtraScheduler.Appointment appointment)
        {
            var input = new AppointmentModel();

            // The appointment Id is stored as the CalendarType string and the ResourceId as Uid,
            // both via ToString.
            input.CalendarType = appointment.Id.ToString();
            input.StartTime = appointment.Start;
            input.EndTime = appointment.End;
            input.Uid = appointment.ResourceId.ToString();
            await AppointmentEdit(input, ServerConnection);
        }

        #region DataLoading

        private async Task<List<AppointmentModel>> LoadAppointments(object[] selectedUsersEnumerable, DateTime loadFrom, DateTime loadTill)
        {
            List<AppointmentModel> result = new List<AppointmentModel>();

            // Both requests are made before either is awaited, so the two queries may run at the
            // same time.
            var eventTask = ServerConnection.GetAppointmentsForUsers(
                selectedUsersEnumerable.Select(s => s.ToString()),
                loadFrom,
                loadTill,
                string.Empty);

            var observationTask = ServerConnection.GetObservationAppointmentsForUsers(
                selectedUsersEnumerable.Select(s => s.ToString()),
                loadFrom,
                loadTill,
                string.Empty);

            // Regular appointments come first in the result, then observation ones; if either
            // await throws, no list is returned.
            result.AddRange(await eventTask);
            result.AddRange(await observationTask);

            return result;
        }

        #endregion
    }
}
