// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): when a layout group
// shows scroll bars.
namespace DevExpress.Xpf.Core
{
    public enum ScrollBars
    {
        None,
        Auto
    }
}
