// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a bar item that shows
// its content and does nothing when clicked.
namespace DevExpress.Xpf.Bars
{
    public class BarStaticItem : BarItem
    {
    }
}
