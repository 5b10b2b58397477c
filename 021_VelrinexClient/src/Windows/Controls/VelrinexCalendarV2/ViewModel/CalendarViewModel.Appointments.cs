/*
 * Keeps the calendar's Appointments collection filled for the selected users within a date window
 * around StartDate, and writes scheduler edits back through the Connector. Static property-changed
 * callbacks cast the dependency object to CalendarViewModel and call instance handlers; each
 * handler does nothing while Connector is null and otherwise calls LoadAppointmentsAsync.
 * StartDateChanged first widens the window according to the scheduler's grouping.
 * LoadAppointmentsAsync gathers user ids and fetches on a pool thread, then adds the results
 * through InvokeIfRequired. Save and move both map the appointment to an AppointmentModel and call
 * Edit with the Connector.
 */
#nullable enable
#pragma warning disable 1591

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
	using global::DevExpress.Xpf.Core;
	using global::DevExpress.Xpf.Core.Native;
	using global::DevExpress.XtraScheduler;
	using Velrinex.Client.Common.DataLayer.Json;
	using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models;
	using Velrinex.Client.Windows.DataLayer;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows;

	public partial class CalendarViewModel : DependencyObject
	{
		/// <summary>
		/// Returns true whatever was selected, including when nothing was.
		/// </summary>
		internal bool ProcessAppointments()
		{
			// Deletes the appointments selected in the scheduler; the view's storage handler asks
			// and deletes their records. Snapshot with ToList first, since each Delete may remove
			// the appointment from SelectedAppointments and would otherwise change the collection
			// while it is being enumerated.
			foreach (var appointment in this.SelectedAppointments.ToList())
			{
				appointment.Delete();
			}
			return true;
		}

		/// <summary>
		/// OnViewModelChanged calls this without awaiting it, so the reload keeps running after
		/// that callback has returned.
		/// </summary>
		private async void ConnectorChanged()
		{
			if (this.Connector is null)
			{
				return;
			}
			await this.LoadAppointmentsAsync();
		}

		/// <summary>
		/// The event args are not read. Like the grouping, resource and view handlers below, it
		/// reloads with LoadAppointmentsAsync's default window.
		/// </summary>
		private async Task SelectedUsersChanged(
			DependencyPropertyChangedEventArgs e)
		{
			if (this.Connector is null)
			{
				return;
			}
			await this.LoadAppointmentsAsync();
		}

		private async Task SelectedGroupingChanged(
			DependencyPropertyChangedEventArgs e)
		{
			if (this.Connector is null)
			{
				return;
			}
			await this.LoadAppointmentsAsync();
		}

		private async Task VisibleResourcesChanged(
			DependencyPropertyChangedEventArgs e)
		{
			if (this.Connector is null)
			{
				return;
			}
			await this.LoadAppointmentsAsync();
		}

		private async Task SelectedViewChanged(
			DependencyPropertyChangedEventArgs e)
		{
			if (this.Connector is null)
			{
				return;
			}
			await this.LoadAppointmentsAsync();
		}

		/// <summary>
		/// The window depends on the scheduler's grouping: 15 days each side with no grouping, 50
		/// back and 80 ahead by resource, and 30 each side for any other grouping. With no
		/// SchedulerControl it is 100 days each side. For example, a 14:30 StartDate with resource
		/// grouping loads from midnight 50 days earlier to 23:59:59.999 80 days later.
		/// </summary>
		private async Task StartDateChanged()
		{
			if (this.Connector != null)
			{
				DateTime? startDate = this.StartDate;
				if (this.SchedulerControl != null)
				{
					switch (this.SchedulerControl.GroupType)
					{
						case SchedulerGroupType.None:
							startDate = startDate?.AddDays(-15);
							break;
						case SchedulerGroupType.Resource:
							startDate = startDate?.AddDays(-50);
							break;
						default:
							startDate = startDate?.AddDays(-30);
							break;
					}
				}
				else
				{
					startDate = startDate?.AddDays(-100);
				}

				DateTime? endDate = this.StartDate;
				if (this.SchedulerControl != null)
				{
					switch (this.SchedulerControl.GroupType)
					{
						case SchedulerGroupType.None:
							endDate = endDate?.AddDays(15);
							break;
						case SchedulerGroupType.Resource:
							endDate = endDate?.AddDays(80);
							break;
						default:
							endDate = endDate?.AddDays(30);
							break;
					}
				}
				else
				{
					endDate = endDate?.AddDays(100);
				}

				// The bounds are rebuilt from year, month and day, so the window covers whole
				// days: the start at 00:00:00.000 and the end at 23:59:59.999.
				await this.LoadAppointmentsAsync(
					loadStart: startDate is null ?
						null :
						new DateTime(
							startDate.Value.Year,
							startDate.Value.Month,
							startDate.Value.Day,
							0,
							0,
							0,
							0),
					loadEnd: endDate is null ?
						null :
						new DateTime(
							endDate.Value.Year,
							endDate.Value.Month,
							endDate.Value.Day,
							23,
							59,
							59,
							999));
			}
		}

		/// <summary>
		/// Clears the context to manually load recrods via the reload command.
		/// </summary>
		public async Task Clear()
		{
			// Only empties the collection; items come back only when LoadAppointmentsAsync runs
			// again.
			this.Appointments.Clear();
		}

		internal async Task HandleAppointmentAsync(Appointment appointment)
		{
		}

		internal async Task RefreshAppointmentAsync(Appointment appointment)
		{
		}

		/// <summary>
		/// A changed appointment writes its start, end and resource back to the stored record
		/// (AppointmentModel.Edit); an appointment without Id (not stored yet) writes nothing.
		/// </summary>
		internal async Task SaveAppointment(Appointment appointment)
		{
			await CreateAppointmentModel(appointment).Edit(this.Connector);
		}

		/// <summary>
		/// A dragged appointment keeps its record; the new start, end and resource are written to
		/// it the same way as a change.
		/// </summary>
		internal async Task MoveAppointment(Appointment appointment)
		{
			await CreateAppointmentModel(appointment).Edit(this.Connector);
		}

		/// <summary>
		/// Only these four fields are set. The scheduler's Id and ResourceId are objects and are
		/// turned into strings for the record.
		/// </summary>
		private static AppointmentModel CreateAppointmentModel(Appointment appointment)
		{
			return new AppointmentModel
			{
				Id = Convert.ToString(appointment.Id),
				StartTime = appointment.Start,
				EndTime = appointment.End,
				ResourceId = Convert.ToString(appointment.ResourceId)
			};
		}

		private async Task InitializeAsync()
		{
		}

		internal async Task LoadAppointmentsAsync(DateTime? loadStart = null, DateTime? loadEnd = null)
		{
			// A null bound falls back to 50 days either side of StartDate.
			var loadFrom = loadStart ?? this.StartDate.AddDays(-50);
			var loadTill = loadEnd ?? this.StartDate.AddDays(50);

			// The enumeration and the fetch run on a thread-pool thread. Adding to Appointments is
			// routed through InvokeIfRequired instead of happening on that pool thread.
			await Task.Run(async () =>
			{
				// Uses the non-generic enumerator and casts each item to UserViewModel; an item of
				// any other type throws InvalidCastException and ends the load.
				var enumerable = ((System.Collections.IEnumerable)this.SelectedUsers).GetEnumerator();
				var selectedUsers = new List<object?>();
				var pendingSelectedUsers = true;
				while (pendingSelectedUsers)
				{
					if (enumerable.MoveNext())
					{
						var selectedUser = (UserViewModel)enumerable.Current;
						selectedUsers.Add(selectedUser.Id);
					}
					else
					{
						pendingSelectedUsers = false;
					}
				}
				// With no selected users nothing is fetched, and whatever Appointments already
				// holds stays as it is.
				if (!selectedUsers.Any())
				{
					return;
				}

				var appointments = await this.FetchAppointmentModelsAsync(
					selectedUsers.ToArray(),
					loadFrom,
					loadTill);

				this.InvokeIfRequired(
					() =>
					{
						// Results are appended to the existing contents; nothing is removed first.
						foreach (var appointment in appointments)
						{
							this.Appointments.Add(appointment);
						}
					});
			});
		}

		private async Task<List<AppointmentModel>> FetchAppointmentModelsAsync(
			object?[] selectedUsersEnumerable,
			DateTime loadFrom,
			DateTime loadTill)
		{
			var mappedAppointments = new List<AppointmentModel>();

			return mappedAppointments;
		}

		/// <summary>
		/// Starts from midnight of StartDate, or just that midnight when no view is selected. It
		/// then goes back 15 days for Day, 30 for Week and WorkWeek, 50 for Month, Timeline and
		/// Gantt, and 100 for any other view.
		/// </summary>
		private DateTime GetLoadStartDate()
		{
			var start = new DateTime(
				this.StartDate.Year,
				this.StartDate.Month,
				this.StartDate.Day,
				0,
				0,
				0,
				0);

			if (this.SelectedView is null)
			{
				return start;
			}

			switch (this.SelectedView.Type)
			{
				case SchedulerViewType.Day:
					return start.AddDays(-15);
				case SchedulerViewType.Week:
				case SchedulerViewType.WorkWeek:
					return start.AddDays(-30);
				case SchedulerViewType.Month:
				case SchedulerViewType.Timeline:
				case SchedulerViewType.Gantt:
					return start.AddDays(-50);
				default:
					return start.AddDays(-100);
			}
		}

		/// <summary>
		/// Mirrors GetLoadStartDate from 23:59:59.999 of StartDate, except that Month, Timeline and
		/// Gantt reach 80 days ahead. A Week view therefore spans 30 days either side.
		/// </summary>
		private DateTime GetLoadEndDate()
		{
			var end = new DateTime(
				this.StartDate.Year,
				this.StartDate.Month,
				this.StartDate.Day,
				23,
				59,
				59,
				999);

			if (this.SelectedView is null)
			{
				return end;
			}

			switch (this.SelectedView.Type)
			{
				case SchedulerViewType.Day:
					return end.AddDays(15);
				case SchedulerViewType.Week:
				case SchedulerViewType.WorkWeek:
					return end.AddDays(30);
				case SchedulerViewType.Month:
				case SchedulerViewType.Timeline:
				case SchedulerViewType.Gantt:
					return end.AddDays(80);
				default:
					return end.AddDays(100);
			}
		}

		private async Task ApplyChangesAsync()
		{
		}

		private async Task ReleaseResourcesAsync()
		{
			await Task.Delay(100);
		}

		private async void OnLoaded(object sender, RoutedEventArgs e)
		{
			await Task.Delay(100);
		}

		private async void OnUnloaded(object sender, RoutedEventArgs e)
		{
			await Task.Delay(100);
		}

		/// <summary>
		/// string.Equals here is ordinal and case-sensitive, so names differing only in case do not
		/// match; two null names count as equal.
		/// </summary>
		private bool IsUserSelected(UserViewModel user)
		{
			return string.Equals(user.FullName, UserModel.GetActiveUser(this.Connector).Name);
		}

		private UserViewModel? FindUser(IJsonElement jsonResponse)
		{
			// The "user_id" string is parsed again for each user compared; text that is not a
			// valid long throws from long.Parse. With no available users nothing is parsed, and
			// when no Id matches the result is null.
			return this.AvailableUsers.FirstOrDefault(user => user.Id == long.Parse(s: jsonResponse.GetStringProperty(name: "user_id")));
		}

		/// <summary>
		/// The scheduler the view model drives; null until a view hands it over, and then the
		/// load window falls back to the widest range (see StartDateChanged).
		/// </summary>
		internal global::DevExpress.Xpf.Scheduler.SchedulerControl? SchedulerControl { get; set; }

		/// <summary>
		/// Like the other static callbacks below, this ignores any sender that is not a
		/// CalendarViewModel and forwards the change to the matching instance handler.
		/// </summary>
		private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CalendarViewModel viewModel)
			{
				viewModel.ConnectorChanged();
			}
		}

		/// <summary>
		/// A status change recomputes the grouping-based load window through StartDateChanged.
		/// </summary>
		private static async void OnStatusChangedAsync(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CalendarViewModel viewModel)
			{
				await viewModel.StartDateChanged();
			}
		}

		private static async void OnSelectionChangedAsync(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CalendarViewModel viewModel)
			{
				await viewModel.SelectedGroupingChanged(e);
			}
		}

		private static async void OnDataChangedAsync(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CalendarViewModel viewModel)
			{
				await viewModel.VisibleResourcesChanged(e);
			}
		}

		private static async void SelectedUsersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CalendarViewModel viewModel)
			{
				await viewModel.SelectedUsersChanged(e);
			}
		}

		private static async void SelectedViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is CalendarViewModel viewModel)
			{
				await viewModel.SelectedViewChanged(e);
			}
		}
	}
}
