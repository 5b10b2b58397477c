// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): which part of a view a
// point hits.
namespace DevExpress.XtraScheduler
{
    public enum SchedulerHitTest
    {
        None,
        Cell,
        AppointmentContent
    }
}
