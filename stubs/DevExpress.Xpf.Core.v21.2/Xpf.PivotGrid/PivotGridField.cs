// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a field of
// the grid; a change of its area is first offered to the owning grid's FieldAreaChanging handlers,
// and once made, reported to its FieldAreaChanged handlers; a change of its unbound expression is
// reported to the grid's FieldUnboundExpressionChanged handlers.
// The other settings are kept as given; the stand-in groups, sums and draws nothing.
using System.Windows;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridField : DependencyObject
    {
        private FieldArea area;

        public PivotGridField()
        {
        }

        public PivotGridField(string fieldName, FieldArea area)
        {
            FieldName = fieldName;
            this.area = area;
        }

        /// <summary>The grid whose Fields hold this field.</summary>
        public PivotGridControl Owner { get; internal set; }

        public FieldUnboundColumnType UnboundColumnType { get; set; }

        public FieldArea Area
        {
            get => area;
            set
            {
                if (area == value || (Owner != null && !Owner.OnFieldAreaChanging(this, value)))
                {
                    return;
                }

                area = value;
                Owner?.OnFieldAreaChanged(this);
            }
        }

        /// <summary>The position of the field among the fields of its area.</summary>
        public int AreaIndex { get; set; }

        public string Name { get; set; }

        /// <summary>The column of the data source the field shows.</summary>
        public string FieldName { get; set; }

        public string Caption { get; set; }

        public string DisplayFolder { get; set; }

        public bool Visible { get; set; } = true;

        public double Width { get; set; }

        public FieldBestFitArea BestFitArea { get; set; }

        public FieldGroupInterval GroupInterval { get; set; }

        /// <summary>Whether the user may drag the field to another area.</summary>
        public bool AllowDrag { get; set; } = true;

        /// <summary>The areas the field may be put in.</summary>
        public FieldAllowedAreas AllowedAreas { get; set; } = FieldAllowedAreas.All;

        public bool AllowExpand { get; set; } = true;

        public bool AllowFilter { get; set; } = true;

        public bool AllowSort { get; set; } = true;

        public bool AllowHide { get; set; } = true;

        public bool AllowUnboundExpressionEditor { get; set; }

        public bool FilterEnabled { get; set; }

        public bool ShowValues { get; set; } = true;

        public bool ShowGrandTotal { get; set; } = true;

        public bool ShowGrandTotals { get; set; } = true;

        public FieldTotalsVisibility TotalsVisibility { get; set; }

        public static readonly DependencyProperty SummaryDisplayTypeProperty = DependencyProperty.Register(
            nameof(SummaryDisplayType), typeof(FieldSummaryDisplayType), typeof(PivotGridField), new PropertyMetadata(default(FieldSummaryDisplayType)));

        public FieldSummaryDisplayType SummaryDisplayType
        {
            get => (FieldSummaryDisplayType)GetValue(SummaryDisplayTypeProperty);
            set => SetValue(SummaryDisplayTypeProperty, value);
        }

        /// <summary>Whether the field is offered in the grid's field list.</summary>
        public bool ShowInCustomizationForm { get; set; }

        /// <summary>The format string the field's cells are shown with.</summary>
        public string CellFormat { get; set; }

        /// <summary>The type of an unbound field's values.</summary>
        public FieldUnboundColumnType UnboundType { get; set; }

        private string unboundExpression;

        /// <summary>The expression an unbound field's values are computed from; a change is reported to the owning grid's FieldUnboundExpressionChanged handlers.</summary>
        public string UnboundExpression
        {
            get => unboundExpression;
            set
            {
                if (unboundExpression == value)
                {
                    return;
                }

                unboundExpression = value;
                Owner?.OnFieldUnboundExpressionChanged(this);
            }
        }
    }
}
