// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column of a grid
// view, bound to one field of the rows. The stand-in keeps the column's settings; it draws nothing.
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public abstract class ColumnBase : FrameworkContentElement
    {
        public string FieldName { get; set; }

        public object Header { get; set; }

        /// <summary>The caption the header shows: the header, else the field name.</summary>
        public object HeaderCaption => Header ?? FieldName;

        public bool Visible { get; set; } = true;

        public int VisibleIndex { get; set; }

        public GridColumnWidth Width { get; set; }

        public double MinWidth { get; set; }

        public bool ReadOnly { get; set; }

        public DefaultBoolean AllowEditing { get; set; }

        public DefaultBoolean AllowSorting { get; set; }

        /// <summary>The binding that gives the column's cell values (instead of FieldName).</summary>
        public System.Windows.Data.BindingBase Binding { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public ControlTemplate DisplayTemplate { get; set; }

        public ControlTemplate EditTemplate { get; set; }

        public Style CellStyle { get; set; }

        public Style HeaderStyle { get; set; }

        public HorizontalAlignment HorizontalHeaderContentAlignment { get; set; }

        public ColumnFilterMode ColumnFilterMode { get; set; }

        public FilterPopupMode FilterPopupMode { get; set; }

        public UnboundColumnType UnboundType { get; set; }

        public Type UnboundDataType { get; set; }

        public string UnboundExpression { get; set; }

        public bool AllowUnboundExpressionEditor { get; set; }

        public bool ShowInColumnChooser { get; set; } = true;

        /// <summary>
        /// The type of the values: the unbound type where one is set, else the type the column's
        /// field has in the grid's first row.
        /// </summary>
        public Type FieldType
        {
            get
            {
                if (UnboundDataType != null)
                    return UnboundDataType;
                object value = View?.DataControl == null ? null : DataControlBase.GetRowValue(View.DataControl.GetRow(0), FieldName);
                return value == null || value is DBNull ? typeof(object) : value.GetType();
            }
        }

        public DataViewBase View { get; internal set; }
    }
}
