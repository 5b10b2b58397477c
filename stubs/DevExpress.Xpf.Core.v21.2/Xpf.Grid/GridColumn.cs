// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column of the
// grid.
using System;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn
    {
        public string FieldName { get; set; }

        public Type FieldType { get; set; }

        public object Header { get; set; }

        public double Width { get; set; }

        public object Tag { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        /// <summary>The editor settings in force: the given ones, else plain text settings.</summary>
        public BaseEditSettings ActualEditSettings => EditSettings ??= new TextEditSettings();

        public ControlTemplate DisplayTemplate { get; set; }
    }
}
