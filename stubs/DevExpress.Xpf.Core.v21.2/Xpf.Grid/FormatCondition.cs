// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a format rule that
// applies one format.
namespace DevExpress.Xpf.Grid
{
    public class FormatCondition : ExpressionConditionBase
    {
    }
}
