// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a format rule that
// applies one format where its expression holds.
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    public abstract class ExpressionConditionBase : FormatConditionBase
    {
        public Format Format { get; set; }
    }
}
