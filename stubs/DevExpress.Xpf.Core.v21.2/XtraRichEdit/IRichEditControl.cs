// Stand-in for the WPF control suite's rich text engine (see DevExpress.Xpf.Core.v21.2.csproj): a
// rich text editor, as its commands see it.
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public interface IRichEditControl
    {
        Document Document { get; }
    }
}
