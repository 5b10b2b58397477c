// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a theme is a name
// kept in the list of registered themes; it styles nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        private static readonly List<Theme> themes = new List<Theme>();

        /// <summary>
        /// The three glyph URIs are ignored in this stub, unlike the suite's Theme, which keeps
        /// them as its glyph properties.
        /// </summary>
        public Theme(string name, string? fullName, string? category, Uri? smallGlyph, Uri? largeGlyph, Uri? svgGlyph)
        {
            Name = name;
            FullName = fullName ?? name;
            Category = category;
        }

        public static IEnumerable<Theme> Themes => themes;

        public string Name { get; }

        public string FullName { get; }

        public string? Category { get; }

        public string? AssemblyName { get; set; }

        public static void RegisterTheme(Theme theme)
        {
            if (themes.All(t => t.Name != theme.Name))
            {
                themes.Add(theme);
            }
        }

        public static Theme? FindTheme(string name)
        {
            return themes.FirstOrDefault(t => t.Name == name);
        }
    }

    public static class ThemeNames
    {
        public const string MetropolisLight = "MetropolisLight";
    }
}
