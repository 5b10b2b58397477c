// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column of the grid
// control.
using DevExpress.Data;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn : ColumnBase
    {
        public string DisplayFormat { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        /// <summary>How the column's values are grouped (by value, date parts, first letter ...).</summary>
        public DevExpress.XtraGrid.ColumnGroupInterval GroupInterval { get; set; }

        /// <summary>The editor settings in force: the given ones, else plain text settings.</summary>
        public BaseEditSettings ActualEditSettings => EditSettings ??= new TextEditSettings();
    }
}
