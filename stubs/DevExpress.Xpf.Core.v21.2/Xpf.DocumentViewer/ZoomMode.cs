// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a document viewer
// fits the page; only the mode the callers name.
namespace DevExpress.Xpf.DocumentViewer
{
    public enum ZoomMode
    {
        FitToWidth
    }
}
