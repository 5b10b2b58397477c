using System.Windows.Media;

namespace Velrinex.Client.Common.DataLayer.General
{
    /// <summary>
    /// Brushes from colour codes.
    /// </summary>
    public static class ColorUtils
    {
        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB" as a solid brush.
        /// </summary>
        public static SolidColorBrush ColorFromHex(string hex)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex));
        }

        /// <summary>
        /// A colour packed as 0xAARRGGBB as a solid brush, so 0x00000000 is fully transparent black.
        /// </summary>
        public static SolidColorBrush ColorFromArgb(uint argb)
        {
            return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
        }
    }
}
