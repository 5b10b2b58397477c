// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): how one appointment is
// shown (its label); the stand-in draws nothing.
namespace DevExpress.XtraScheduler.Drawing
{
    public class AppointmentViewInfo
    {
        public AppointmentViewInfo(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }

        public DevExpress.Xpf.Scheduler.AppointmentLabel Label { get; set; }
    }
}
