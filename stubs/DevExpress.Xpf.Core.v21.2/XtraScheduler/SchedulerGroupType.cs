// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): how the
// scheduler groups its appointments.
namespace DevExpress.XtraScheduler
{
    public enum SchedulerGroupType
    {
        None,
        Date,
        Resource
    }
}
