// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a line between menu items.
namespace DevExpress.Xpf.Bars
{
    public class BarItemSeparator : BarItem
    {
    }
}
