// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): lets a handler change
// how an appointment is shown before it is drawn.
using System;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.Xpf.Scheduler
{
    public class AppointmentViewInfoCustomizingEventArgs : EventArgs
    {
        public AppointmentViewInfoCustomizingEventArgs(AppointmentViewInfo viewInfo)
        {
            ViewInfo = viewInfo;
        }

        public AppointmentViewInfo ViewInfo { get; }
    }

    public delegate void AppointmentViewInfoCustomizingEventHandler(object sender, AppointmentViewInfoCustomizingEventArgs e);
}
