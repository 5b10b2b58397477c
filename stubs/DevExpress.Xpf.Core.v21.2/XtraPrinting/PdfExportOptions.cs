// Stand-in for the WPF control suite's PDF export options (see DevExpress.Xpf.Core.v21.2.csproj):
// only the document title that the callers set.
namespace DevExpress.XtraPrinting
{
    public class PdfExportOptions
    {
        public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
    }

    public class PdfDocumentOptions
    {
        public string Title { get; set; }
    }
}
