// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a bar item that hosts an
// editor.
namespace DevExpress.Xpf.Bars
{
    public class BarEditItem : BarItem
    {
    }
}
