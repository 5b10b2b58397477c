// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): the appointment whose
// edit form is about to open; Cancel keeps the scheduler's own form closed.
using System;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduler
{
    public class EditAppointmentFormEventArgs : EventArgs
    {
        public EditAppointmentFormEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }

        public bool Cancel { get; set; }
    }

    public delegate void EditAppointmentFormEventHandler(object sender, EditAppointmentFormEventArgs e);

    /// <summary>
    /// The edit form of a recurring appointment; openRecurrenceForm says whether its recurrence
    /// settings open with it.
    /// </summary>
    public class EditRecurrentAppointmentFormEventArgs : EditAppointmentFormEventArgs
    {
        public EditRecurrentAppointmentFormEventArgs(Appointment appointment, bool openRecurrenceForm) : base(appointment)
        {
            OpenRecurrenceForm = openRecurrenceForm;
        }

        public bool OpenRecurrenceForm { get; }
    }
}
