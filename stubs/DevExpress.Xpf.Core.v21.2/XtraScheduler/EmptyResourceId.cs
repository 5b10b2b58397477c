// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): the resource id of the
// "no resource" lane, which an appointment without a resource carries.
namespace DevExpress.XtraScheduler
{
    public sealed class EmptyResourceId
    {
        public static readonly EmptyResourceId Id = new EmptyResourceId();

        private EmptyResourceId()
        {
        }
    }
}
