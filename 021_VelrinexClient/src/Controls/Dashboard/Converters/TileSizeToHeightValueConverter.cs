/*
 * Gives a tile's height in pixels from its TileSizeWrapper, using 120 per row plus one ItemSpace
 * gap between adjacent rows, so a tile spanning several rows lines up with single-row tiles
 * stacked beside it. Gap width comes from DashboardSettings.Current at each call. A value that is
 * not a TileSizeWrapper, or a size not listed, gets 120.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class TileSizeToHeightValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TileSizeWrapper tileSizeWrapper = value as TileSizeWrapper;
            if (tileSizeWrapper == null)
                return 120.0;
            // The row count is the second number in the size name, so the height is rows*120 +
            // (rows-1)*ItemSpace; with ItemSpace 10, Size3x3 gives 360 + 20 = 380.
            switch (tileSizeWrapper.Type)
            {
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size1x1:
                    return 120.0;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size2x1:
                    return 120.0;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size2x2:
                    return 240.0 + 1.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size3x1:
                    return 120.0;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size3x2:
                    return 240.0 + 1.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size3x3:
                    return 360.0 + 2.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size4x3:
                    return 360.0 + 2.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size5x3:
                    return 360.0 + 2.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size05x05:
                    // Two half tiles plus one gap fill one row: with ItemSpace 10 this gives 55,
                    // and 55 + 10 + 55 = 120.
                    return 60.0 - DashboardSettings.Current.TileLayout.ItemSpace / 2.0;
                default:
                    break;
            }
            return 120.0;
        }

        /// <summary>
        /// One-way only, so a two-way binding that writes back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
