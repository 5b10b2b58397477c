/*
 * Lets a boolean binding pick one tile size, named by the converter parameter. Convert reports
 * whether the bound TileSizeWrapper holds that size, and ConvertBack turns true into the string
 * form of a wrapper built from the named TileSize.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class BooleanToTileSizeValueConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null for any parameter that names no listed size, which makes Convert return
            // false.
            TileSize? tileSize;

            // A null parameter casts without error and reaches the default branch, while a
            // non-string parameter throws on this cast.
            switch ((string) parameter)
            {
                case nameof(TileSize.Size1x1):
                    tileSize = TileSize.Size1x1;
                    break;

                case nameof(TileSize.Size05x05):
                    tileSize = TileSize.Size05x05;
                    break;

                case nameof(TileSize.Size2x1):
                    tileSize = TileSize.Size2x1;
                    break;

                case nameof(TileSize.Size2x2):
                    tileSize = TileSize.Size2x2;
                    break;

                case nameof(TileSize.Size3x1):
                    tileSize = TileSize.Size3x1;
                    break;

                case nameof(TileSize.Size3x2):
                    tileSize = TileSize.Size3x2;
                    break;

                case nameof(TileSize.Size3x3):
                    tileSize = TileSize.Size3x3;
                    break;

                case nameof(TileSize.Size4x3):
                    tileSize = TileSize.Size4x3;
                    break;

                case nameof(TileSize.Size5x3):
                    tileSize = TileSize.Size5x3;
                    break;

                default:
                    tileSize = default;
                    break;
            }

            // Example: parameter "Size2x1" with a wrapper whose Type is Size2x1 gives true. A null
            // value gives false before the cast is reached, while a value that is not a
            // TileSizeWrapper throws.
            return tileSize.HasValue && value != null && ((TileSizeWrapper) value).Type == tileSize.Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False yields null rather than a size, and a null or non-boolean value throws on this
            // cast.
            if (!(bool) value)
            {
                return null;
            }

            switch ((string) parameter)
            {
                case nameof(TileSize.Size05x05):
                    return ((TileSizeWrapper)TileSize.Size05x05).ToString();

                case nameof(TileSize.Size2x1):
                    return ((TileSizeWrapper)TileSize.Size2x1).ToString();

                case nameof(TileSize.Size2x2):
                    return ((TileSizeWrapper)TileSize.Size2x2).ToString();

                case nameof(TileSize.Size3x1):
                    return ((TileSizeWrapper)TileSize.Size3x1).ToString();

                case nameof(TileSize.Size3x2):
                    return ((TileSizeWrapper)TileSize.Size3x2).ToString();

                case nameof(TileSize.Size3x3):
                    return ((TileSizeWrapper)TileSize.Size3x3).ToString();

                case nameof(TileSize.Size4x3):
                    return ((TileSizeWrapper)TileSize.Size4x3).ToString();

                case nameof(TileSize.Size5x3):
                    return ((TileSizeWrapper)TileSize.Size5x3).ToString();

                // Size1x1 has no case of its own, so it, a null parameter and any unrecognised
                // name all return the Size1x1 string.
                default:
                    return ((TileSizeWrapper)TileSize.Size1x1).ToString();
            }
        }

        #endregion
    }
}
