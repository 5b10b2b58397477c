using System.Windows;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The brushes the controls share: the application's resource of the same name when the theme
    /// holds one, else the system colour of that role.
    /// </summary>
    public static class GlobalBrushes
    {
        public static Brush ControlBackgroundBrush => Find(nameof(ControlBackgroundBrush)) ?? SystemColors.ControlBrush;

        public static Brush ControlActiveBackgroundBrush => Find(nameof(ControlActiveBackgroundBrush)) ?? SystemColors.WindowBrush;

        public static Brush ControlActiveFocusedBackgroundBrush => Find(nameof(ControlActiveFocusedBackgroundBrush)) ?? SystemColors.HighlightBrush;

        private static Brush Find(string key)
        {
            return Application.Current?.TryFindResource(key) as Brush;
        }
    }
}
