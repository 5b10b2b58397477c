// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): an event about
// one field, such as a field that has moved to another area.
using System;

namespace DevExpress.Xpf.PivotGrid
{
    public delegate void PivotFieldEventHandler(object sender, PivotFieldEventArgs e);

    public class PivotFieldEventArgs : EventArgs
    {
        public PivotFieldEventArgs(PivotGridField field)
        {
            Field = field;
        }

        public PivotGridField Field { get; }
    }
}
