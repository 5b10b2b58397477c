// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the control inside a cell tool tip that shows the pointed-at cell's content.
using System.Windows.Controls;

namespace DevExpress.Xpf.PivotGrid
{
    public class ToolTipInfoControl : ContentControl
    {
    }
}
