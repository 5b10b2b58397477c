// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): one sorted field of the
// grid and its order.
using System.ComponentModel;

namespace DevExpress.Xpf.Grid
{
    public class GridSortInfo
    {
        public string FieldName { get; set; }

        public ListSortDirection SortOrder { get; set; }
    }
}
