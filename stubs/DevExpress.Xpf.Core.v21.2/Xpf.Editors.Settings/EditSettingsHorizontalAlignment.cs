// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a grid cell editor
// aligns its content.
namespace DevExpress.Xpf.Editors.Settings
{
    public enum EditSettingsHorizontalAlignment
    {
        Default,
        Left,
        Right,
        Center,
        Stretch
    }
}
