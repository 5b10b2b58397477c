// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the part of a cell tool tip that shows the cell's values.
using System.Windows.Controls;

namespace DevExpress.Xpf.PivotGrid
{
    public class CellInfo : ContentControl
    {
    }
}
