/*
 * Reload fetches appointments only for the parts of a requested date span that lie outside the
 * already loaded span bounded by earliestDate and latestDate, and appends them to Appointments.
 * LoadUsers builds UserViewModels sorted by display name with the current user pinned first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{

    public partial class CalendarViewModel : DependencyObject
    {
        public async Task Reload(DateTime? loadStart, DateTime? loadEnd)
        {
            if (MainFilter is not IEnumerable<object> mainFilter)
                return;

            var filterItems = mainFilter is object[] items ? items : mainFilter.ToArray();

            var start = loadStart ?? AppointmentStorageStart;
            var end = loadEnd ?? AppointmentStorageEnd;

            if (!filterItems.Any() || Connector == null)
                return;

            // For example, with Jan 10–Jan 20 loaded and Jan 5–Jan 25 requested, two gaps are
            // fetched: Jan 5–Jan 10 and Jan 20–Jan 25.
            if (earliestDate > start || latestDate < end)
            {
                List<Tuple<DateTime, DateTime>> List = new List<Tuple<DateTime, DateTime>>();

                if (earliestDate > start && earliestDate != DateTime.MaxValue)
                    List.Add(new Tuple<DateTime, DateTime>(start, earliestDate));

                if (latestDate < end && latestDate != DateTime.MinValue)
                    List.Add(new Tuple<DateTime, DateTime>(latestDate, end));

                // MaxValue and MinValue mark that nothing has been loaded yet, so the whole
                // requested span is fetched.
                if (earliestDate == DateTime.MaxValue || latestDate == DateTime.MinValue)
                    List.Add(new Tuple<DateTime, DateTime>(start, end));

                foreach (var item in List)
                {
                    var rangeStart = item.Item1;
                    var rangeEnd = item.Item2;

                    // The loaded bounds widen before each fetch is awaited.
                    if (rangeStart < earliestDate)
                        earliestDate = rangeStart;

                    if (rangeEnd > latestDate)
                        latestDate = rangeEnd;

                    var appointments = await GetAppointments(filterItems, rangeStart, rangeEnd);
                    Appointments.AddRange(appointments);
                }
            }
        }

        private async Task LoadUsers()
        {
            var users = (await Connector.GetUsersAsync())
                .Select(x => new UserViewModel(x))
                .ToList();

            var currentUserId = Connector.CurrentUserId;
            var currentUser = users.FirstOrDefault(x => x.Id == currentUserId);

            // If the current user is not found, currentUser is null and this removal changes
            // nothing.
            users.Remove(currentUser);
            users = users.OrderBy(x => x.DisplayName).ToList();

            // The current user goes to index 0, ahead of the alphabetical list.
            if (currentUser != null)
                users.Insert(0, currentUser);

            UserViewModels = users;
        }
    }
}
