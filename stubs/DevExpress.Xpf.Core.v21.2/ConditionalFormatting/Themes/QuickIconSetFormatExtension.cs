// Stand-in for the WPF control suite's markup extension of an icon-set format (see
// DevExpress.Xpf.Core.v21.2.csproj): the settings the callers read; the callers build the format.
using System.Windows.Markup;

namespace DevExpress.Xpf.Core.ConditionalFormatting.Themes
{
    public abstract class QuickIconSetFormatExtension : MarkupExtension
    {
        public int ElementCount { get; set; }

        public ElementThresholdType ElementThresholdType { get; set; }
    }
}
