// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a bar button that
// holds a chosen colour.
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Office.UI
{
    public class BarSplitButtonColorEditItem : BarSplitButtonItem
    {
    }
}
