// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a field value
// cell (row or column header cell) an event is about.
using System;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotFieldValueEventArgs : EventArgs
    {
        public PivotFieldValueEventArgs(PivotGridField field, PivotGridField dataField, bool isColumn, FieldValueType valueType)
        {
            Field = field;
            DataField = dataField;
            IsColumn = isColumn;
            ValueType = valueType;
        }

        /// <summary>The field whose value the cell shows.</summary>
        public PivotGridField Field { get; }

        /// <summary>The data field the cell belongs to.</summary>
        public PivotGridField DataField { get; }

        /// <summary>True for a cell of the column axis, false for one of the row axis.</summary>
        public bool IsColumn { get; }

        public FieldValueType ValueType { get; }
    }
}
