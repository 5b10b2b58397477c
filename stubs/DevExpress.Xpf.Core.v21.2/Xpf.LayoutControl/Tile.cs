// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): one tile of a tile
// layout, shown as a content control.
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.LayoutControl
{
    public class Tile : ContentControl
    {
        /// <summary>
        /// The brush the tile is drawn with when no background is set; derived tiles may give
        /// their own.
        /// </summary>
        protected virtual Brush GetCalculatedBackground()
        {
            return Background;
        }
    }
}
