// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the theme of an
// element is kept as its theme name (an inherited attached property); the application theme is a
// name as well.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty = DependencyProperty.RegisterAttached(
            "ThemeName", typeof(string), typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string? GetThemeName(DependencyObject element)
        {
            return (string?)element.GetValue(ThemeNameProperty);
        }

        public static void SetThemeName(DependencyObject element, string? value)
        {
            element.SetValue(ThemeNameProperty, value);
        }

        /// <summary>
        /// The registered theme of the element's theme name; null when it has none or the name is not registered.
        /// </summary>
        public static Theme? GetTheme(DependencyObject element)
        {
            string? name = GetThemeName(element);
            return name == null ? null : Theme.FindTheme(name);
        }

        public static void SetTheme(DependencyObject element, Theme? theme)
        {
            SetThemeName(element, theme?.Name);
        }
    }

    public static class ApplicationThemeHelper
    {
        public static string? ApplicationThemeName { get; set; }
    }
}
