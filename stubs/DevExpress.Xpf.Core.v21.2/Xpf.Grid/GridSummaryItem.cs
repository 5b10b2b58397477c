// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a total or group summary
// of the grid: the aggregate of one field, shown under a column in a display format.
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItem
    {
        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }

        public string ShowInColumn { get; set; }

        public string ShowInGroupColumnFooter { get; set; }

        public string DisplayFormat { get; set; }

        public bool Visible { get; set; } = true;
    }
}
