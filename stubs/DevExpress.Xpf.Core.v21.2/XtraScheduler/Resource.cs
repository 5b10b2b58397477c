// Stand-in for the WPF control suite's scheduler (see DevExpress.Xpf.Core.v21.2.csproj): a resource (person,
// room ...) appointments are assigned to.
namespace DevExpress.XtraScheduler
{
    public class Resource
    {
        public Resource(object id)
        {
            Id = id;
        }

        public object Id { get; }
    }
}
