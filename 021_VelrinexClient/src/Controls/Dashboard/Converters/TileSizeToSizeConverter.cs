/*
 * Maps a TileSizeWrapper to the DevExpress TileSize category that a tile control uses. The
 * category follows the tile's width in columns: one column is Small, two are Large, three or more
 * are ExtraLarge, and the half size is ExtraSmall. Anything that is not a wrapper, or a size not
 * listed, yields null.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class TileSizeToSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TileSizeWrapper tileSizeWrapper))
                return null;
            // Height plays no part here: Size2x1 and Size2x2 both become Large, and every width of
            // three or more becomes ExtraLarge.
            switch (tileSizeWrapper.Type)
            {
                case TileSize.Size1x1:
                    return DevExpress.Xpf.LayoutControl.TileSize.Small;
                case TileSize.Size2x1:
                    return DevExpress.Xpf.LayoutControl.TileSize.Large;
                case TileSize.Size2x2:
                    return DevExpress.Xpf.LayoutControl.TileSize.Large;
                case TileSize.Size3x1:
                    return DevExpress.Xpf.LayoutControl.TileSize.ExtraLarge;
                case TileSize.Size3x2:
                    return DevExpress.Xpf.LayoutControl.TileSize.ExtraLarge;
                case TileSize.Size3x3:
                    return DevExpress.Xpf.LayoutControl.TileSize.ExtraLarge;
                case TileSize.Size4x3:
                    return DevExpress.Xpf.LayoutControl.TileSize.ExtraLarge;
                case TileSize.Size5x3:
                    return DevExpress.Xpf.LayoutControl.TileSize.ExtraLarge;
                case TileSize.Size05x05:
                    return DevExpress.Xpf.LayoutControl.TileSize.ExtraSmall;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Conversion back to a TileSizeWrapper is not supported and throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
