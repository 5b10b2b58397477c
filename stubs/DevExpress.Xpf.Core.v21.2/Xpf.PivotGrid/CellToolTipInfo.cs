// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the content of a cell tool tip.
using System.Windows.Controls;

namespace DevExpress.Xpf.PivotGrid
{
    public class CellToolTipInfo : ContentControl
    {
    }
}
