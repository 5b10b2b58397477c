// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the element that shows
// one cell of a grid view; a column's Style targets it to style the column's cells. It draws nothing.
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class LightweightCellEditor : ContentControl
    {
    }
}
