// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the button sets a
// dialog can show.
namespace DevExpress.Xpf.Core
{
    public enum DialogButtons
    {
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel,
        None
    }
}
