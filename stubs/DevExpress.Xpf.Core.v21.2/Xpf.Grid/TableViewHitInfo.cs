// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what lies under a
// point of a table view.
namespace DevExpress.Xpf.Grid
{
    public class TableViewHitInfo
    {
        public bool InRow { get; set; }
    }
}
