// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a value is compared
// with an icon-set element's threshold.
namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum ThresholdComparisonType
    {
        Greater,
        GreaterOrEqual
    }
}
