// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a button item with a
// drop-down part beside it.
namespace DevExpress.Xpf.Bars
{
    public class BarSplitButtonItem : BarButtonItem
    {
    }
}
