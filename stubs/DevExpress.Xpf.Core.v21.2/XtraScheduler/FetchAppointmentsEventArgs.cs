// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): the time span the
// scheduler asks its storage for appointments of.
using System;

namespace DevExpress.XtraScheduler
{
    public class FetchAppointmentsEventArgs : EventArgs
    {
        public FetchAppointmentsEventArgs(TimeInterval interval)
        {
            Interval = interval;
        }

        public TimeInterval Interval { get; }
    }

    public delegate void FetchAppointmentsEventHandler(object sender, FetchAppointmentsEventArgs e);
}
