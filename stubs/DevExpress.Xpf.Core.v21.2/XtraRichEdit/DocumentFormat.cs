// Stand-in for the WPF control suite's rich text engine (see DevExpress.Xpf.Core.v21.2.csproj): the
// formats a rich text document is loaded from and saved to.
namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat
    {
        PlainText,
        Rtf,
        Html
    }
}
