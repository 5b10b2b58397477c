// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): a format rule
// that applies one format where its expression holds.
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.PivotGrid
{
    public abstract class ExpressionConditionBase : FormatConditionBase
    {
        public Format Format { get; set; }
    }
}
