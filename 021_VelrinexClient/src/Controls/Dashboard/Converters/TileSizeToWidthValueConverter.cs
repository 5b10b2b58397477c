/*
 * Gives a tile's width in pixels from its TileSizeWrapper, using 120 per column plus one ItemSpace
 * gap between adjacent columns, with ItemSpace read from DashboardSettings.Current on each call.
 * Its two fallbacks differ: a non-wrapper value gets a fixed 250, while an unlisted size gets the
 * two-column width that includes the gap.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class TileSizeToWidthValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TileSizeWrapper tileSizeWrapper = value as TileSizeWrapper;
            if (tileSizeWrapper == null)
                return 250.0;
            // The column count is the first number in the size name, so the width is cols*120 +
            // (cols-1)*ItemSpace; with ItemSpace 10, Size5x3 gives 600 + 40 = 640.
            switch (tileSizeWrapper.Type)
            {
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size1x1:
                    return 120.0;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size2x1:
                    return 240.0 + 1.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size2x2:
                    return 240.0 + 1.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size3x1:
                    return 360.0 + 2.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size3x2:
                    return 360.0 + 2.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size3x3:
                    return 360.0 + 2.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size4x3:
                    return 480.0 + 3.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size5x3:
                    return 600.0 + 4.0 * DashboardSettings.Current.TileLayout.ItemSpace;
                case Velrinex.Client.Controls.Dashboard.Enumerables.TileSize.Size05x05:
                    // Half width is chosen so two half tiles and one gap fill one column: with
                    // ItemSpace 8, 56 + 8 + 56 = 120.
                    return 60.0 - DashboardSettings.Current.TileLayout.ItemSpace / 2.0;
                default:
                    break;
            }
            // Unlisted sizes get the Size2x1 width, for example 250 with ItemSpace 10.
            return 240.0 + 1.0 * DashboardSettings.Current.TileLayout.ItemSpace;
        }

        /// <summary>
        /// Conversion back is not supported and throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
