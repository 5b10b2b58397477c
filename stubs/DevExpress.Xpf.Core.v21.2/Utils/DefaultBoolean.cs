// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a three-state flag whose Default
// leaves the choice to the control.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }
}
