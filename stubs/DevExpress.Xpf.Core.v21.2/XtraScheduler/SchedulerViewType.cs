// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): the
// scheduler's views.
namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType
    {
        Day,
        Week,
        Month,
        Timeline,
        WorkWeek,
        Gantt
    }
}
