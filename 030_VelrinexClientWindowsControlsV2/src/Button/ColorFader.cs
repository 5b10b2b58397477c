using System.Windows.Media;

namespace Velrinex.Client.Windows.ControlsV2.Button
{
    /// <summary>
    /// Lightens brushes for the hover highlight.
    /// </summary>
    public static class ColorFader
    {
        /// <summary>
        /// Moves a solid brush's colour the given share of the way towards white, so 0.3 lightens
        /// it by 30%. Other brushes, and null, come back unchanged.
        /// </summary>
        public static Brush Fade(Brush brush, float amount)
        {
            if (!(brush is SolidColorBrush solid))
            {
                return brush;
            }

            var color = solid.Color;
            return new SolidColorBrush(Color.FromArgb(color.A, Lighten(color.R, amount), Lighten(color.G, amount), Lighten(color.B, amount)));
        }

        private static byte Lighten(byte channel, float amount)
        {
            return (byte)(channel + (255 - channel) * amount);
        }
    }
}
