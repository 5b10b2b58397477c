/*
 * Resets and reloads the calendar's appointment data, and builds an appointment model from a
 * scheduler appointment for a calendar create call. LoadData clears the current entities and date
 * bounds before loading appointments with two null arguments. A connector change reloads resources
 * and then refreshes appointments. Both log failures instead of rethrowing.
 */
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Models;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2.ViewModel
{
	public partial class CalendarViewModel : DependencyObject
	{
		public async Task LoadData()
		{
			try
			{
				ActualEntitesViewModel.Clear();
				// Inverted extremes: any real date is earlier than earliestDate and later than
				// latestDate.
				earliestDate = DateTime.MaxValue;
				latestDate = DateTime.MinValue;

				await LoadAppointments(null, null);
			}
			catch (Exception ex)
			{
				Common.Logging.GlobalMethods.Global_Exception(this, ex, "LoadData()", Common.Logging.LogOrigin.Client_Modules_Velrinex_VelrinexClient_Controls_BusyBox_BusyBoxViewModel_cs);
			}
		}

		/// <summary>
		/// Async void cannot be awaited by callers, so exceptions must be caught here.
		/// </summary>
		private async void OnConnectorChanged()
		{
			try
			{
				await LoadResources();
				await RefreshAppointments();
			}
			catch (Exception ex)
			{
				Common.Logging.GlobalMethods.Global_Exception(this, ex, "OnConnectorChanged()", Common.Logging.LogOrigin.Client_Modules_Velrinex_VelrinexClient_Controls_BusyBox_BusyBoxViewModel_cs);
			}
		}

		public async Task Create(Appointment appointment)
		{
			AppointmentModel Appointment = new();
			// Create has no catch, so a failed conversion or create call reaches the awaiting
			// caller.
			Appointment.OID = Convert.ToInt64(appointment.UniqId);
			Appointment.Start = appointment.Start;
			Appointment.End = appointment.End;
			Appointment.ResourceId = Convert.ToInt64(appointment.ResourceId);
			await RevitData.Calendar.CreateUnboundAppointment(Appointment, EntityViewModel);
		}
	}
}
