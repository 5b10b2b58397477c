// Stand-in for the WPF control suite's docking (see DevExpress.Xpf.Docking.v21.2.csproj): the side
// an item docks to and the hints shown while an item is dragged.
namespace DevExpress.Xpf.Layout.Core
{
    public enum DockType
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Fill
    }

    public enum DockHint
    {
        AutoHideLeft,
        AutoHideTop,
        AutoHideRight,
        AutoHideBottom,
        SideLeft,
        SideTop,
        SideRight,
        SideBottom,
        Center,
        CenterLeft,
        CenterTop,
        CenterRight,
        CenterBottom,
        TabHeader,
        TabLeft,
        TabTop,
        TabRight,
        TabBottom
    }
}
