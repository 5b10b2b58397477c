// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the text a cell of a
// column shows, which a handler may replace.
using System;

namespace DevExpress.Xpf.Grid
{
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(ColumnBase column, int rowHandle, object value, string displayText)
        {
            Column = column;
            RowHandle = rowHandle;
            Value = value;
            DisplayText = displayText;
        }

        public ColumnBase Column { get; }

        public int RowHandle { get; }

        public object Value { get; }

        public string DisplayText { get; set; }
    }
}
