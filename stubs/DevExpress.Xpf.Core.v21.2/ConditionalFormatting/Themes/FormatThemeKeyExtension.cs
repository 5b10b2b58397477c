// Stand-in for the WPF control suite's theme key of a predefined format (see
// DevExpress.Xpf.Core.v21.2.csproj): a resource key named by ResourceKey, equal to every key of
// the same name, so that it finds the format in a resource dictionary.
using System.Reflection;
using System.Windows;

namespace DevExpress.Xpf.Core.ConditionalFormatting.Themes
{
    public class FormatThemeKeyExtension : ResourceKey
    {
        public string ResourceKey { get; set; }

        public override Assembly Assembly => typeof(FormatThemeKeyExtension).Assembly;

        public override bool Equals(object obj) =>
            obj is FormatThemeKeyExtension other && other.ResourceKey == ResourceKey;

        public override int GetHashCode() => ResourceKey?.GetHashCode() ?? 0;
    }
}
