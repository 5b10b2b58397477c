// Stand-in for the WPF control suite's markup extension of a predefined icon-set format (see
// DevExpress.Xpf.Core.v21.2.csproj): the settings the callers read; the callers build the format.
using System;
using System.Windows.Markup;

namespace DevExpress.Xpf.Core.ConditionalFormatting.Themes
{
    public abstract class StandardIconSetFormatInfoExtension : MarkupExtension
    {
        public string ResourceKey { get; set; }

        public string IconSetType { get; set; }

        public string ShowIconsOnly { get; set; }

        public string DisplayNamePrefix { get; set; }

        public Func<object, bool> GetCheckEnabled { get; set; }
    }
}
