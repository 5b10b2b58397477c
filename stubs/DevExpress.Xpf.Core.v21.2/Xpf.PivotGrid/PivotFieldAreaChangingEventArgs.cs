// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a field is
// about to move to NewArea; a handler that clears Allow keeps it where it is.
using System;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotFieldAreaChangingEventArgs : EventArgs
    {
        public PivotFieldAreaChangingEventArgs(PivotGridField field, FieldArea newArea)
        {
            Field = field;
            NewArea = newArea;
        }

        public PivotGridField Field { get; }

        public FieldArea NewArea { get; }

        public bool Allow { get; set; } = true;
    }
}
