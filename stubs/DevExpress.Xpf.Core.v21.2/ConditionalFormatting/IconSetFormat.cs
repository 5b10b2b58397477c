// Stand-in for the WPF control suite's icon-set format (see DevExpress.Xpf.Core.v21.2.csproj): a
// freezable holder of the icon elements and their settings, only the members the callers use.
using System.Windows;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class IconSetFormat : Freezable
    {
        public string Name { get; set; }

        public string IconSetName { get; set; }

        public IconSetElementCollection Elements { get; set; } = new IconSetElementCollection();

        public ElementThresholdType ElementThresholdType { get; set; }

        public VerticalAlignment IconVerticalAlignment { get; set; }

        public IconSetType IconSetType { get; set; }

        protected override Freezable CreateInstanceCore() => new IconSetFormat();
    }
}
