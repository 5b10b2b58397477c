// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): an appointment the
// user starts to drag; Allow says whether the drag may go on.
using System;

namespace DevExpress.XtraScheduler
{
    public class AppointmentDragEventArgs : EventArgs
    {
        public AppointmentDragEventArgs(Appointment sourceAppointment)
        {
            SourceAppointment = sourceAppointment;
        }

        public Appointment SourceAppointment { get; }

        public bool Allow { get; set; } = true;
    }

    public delegate void AppointmentDragEventHandler(object sender, AppointmentDragEventArgs e);
}
