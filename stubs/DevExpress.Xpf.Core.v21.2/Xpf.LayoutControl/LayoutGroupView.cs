// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a layout group
// shows its children (plain, framed with a header, or as tabs).
namespace DevExpress.Xpf.LayoutControl
{
    public enum LayoutGroupView
    {
        Group,
        GroupBox,
        Tabs
    }
}
