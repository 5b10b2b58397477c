// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): an action that
// customizes a bar manager's menus. The callers only keep such actions in lists.
namespace DevExpress.Xpf.Bars
{
    public interface IBarManagerControllerAction
    {
    }
}
