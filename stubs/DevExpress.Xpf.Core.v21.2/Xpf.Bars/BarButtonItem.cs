// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a menu item that runs its
// command.
namespace DevExpress.Xpf.Bars
{
    public class BarButtonItem : BarItem
    {
    }
}
