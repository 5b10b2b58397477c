// Stand-in for the WPF control suite's threshold unit of an icon set (see
// DevExpress.Xpf.Core.v21.2.csproj): whether the element thresholds are percentages or numbers.
namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum ElementThresholdType
    {
        Percent,
        Number
    }
}
