// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a format rule that
// shows an icon of its icon set by the cell's value.
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    public class IconSetFormatCondition : FormatConditionBase
    {
        public IconSetFormat Format { get; set; }
    }
}
