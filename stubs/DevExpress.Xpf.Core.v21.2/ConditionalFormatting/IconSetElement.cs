// Stand-in for the WPF control suite's icon-set element (see DevExpress.Xpf.Core.v21.2.csproj): one
// icon and the threshold from which it is shown.
using System.Windows.Media;

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class IconSetElement
    {
        public double Threshold { get; set; }

        public ImageSource Icon { get; set; }

        public ThresholdComparisonType ThresholdComparisonType { get; set; }
    }
}
