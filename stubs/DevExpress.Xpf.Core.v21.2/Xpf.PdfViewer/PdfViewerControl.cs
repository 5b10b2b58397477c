// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the PDF viewer. A plain
// stand-in: it keeps the document source (a file name or a stream) and the zoom mode the callers set,
// and shows nothing.
using System.Windows.Controls;
using DevExpress.Xpf.DocumentViewer;

namespace DevExpress.Xpf.PdfViewer
{
    public class PdfViewerControl : Control
    {
        public object DocumentSource { get; set; }

        public ZoomMode ZoomMode { get; set; }
    }
}
