// Stand-in for the WPF control suite's ids of its conditional-formatting texts (see
// DevExpress.Xpf.Core.v21.2.csproj). The suite's ids are not known here, so it holds none.
namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum ConditionalFormattingStringId
    {
    }
}
