// Stand-in for the WPF control suite's conditional-formatting texts (see
// DevExpress.Xpf.Core.v21.2.csproj): it holds no texts and hands back the id's name.
namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public static class ConditionalFormattingLocalizer
    {
        public static string GetString(ConditionalFormattingStringId id) => id.ToString();
    }
}
