// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): makes
// appointments and declares the storage events; the stand-in shows no appointments, so it raises
// none of them.
using System;
using System.Windows;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class SchedulerStorage : FrameworkContentElement
    {
        public event PersistentObjectsEventHandler AppointmentsChanged;

        public event PersistentObjectsEventHandler AppointmentsDeleted;

        public event FetchAppointmentsEventHandler FetchAppointments;

        /// <summary>A new appointment of the type for the span; it is not added to the storage.</summary>
        public Appointment CreateAppointment(AppointmentType type, DateTime start, DateTime end)
        {
            return new Appointment(type, start, end);
        }
    }
}
