// Stand-in for a hidden call holder (see StringHolders.csproj): the desktop's action menu, held in its
// actionMenu field (VelrinexDesktop). The menu work it hides is unknown, so each call does
// nothing and a lookup finds nothing.
public sealed class DesktopActionMenuHolder : System.IDisposable
{
    public object DoFindMenu(string groupName) => null;

    public void DoAddMenuItem(object menu, string name, string caption, string tag)
    {
    }

    public void DoAddMenuGroup(string name, string caption)
    {
    }

    public void Dispose()
    {
    }
}
