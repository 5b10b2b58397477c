// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): one tile of a tile
// layout, shown as a content control.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class Tile : ContentControl
    {
    }
}
