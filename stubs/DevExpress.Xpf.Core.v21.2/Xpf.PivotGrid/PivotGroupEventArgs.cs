// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): an event about
// a group of fields. The only caller (the old dashboard's handler) reads no member of it.
using System;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGroupEventArgs : EventArgs
    {
    }
}
