// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a field of
// the grid; a change of its area is first offered to the owning grid's FieldAreaChanging handlers.
using System.Windows;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridField : DependencyObject
    {
        private FieldArea area;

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
            }
        }
    }
}
