// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column edited as a multi-line text.
namespace DevExpress.Xpf.Editors.Settings
{
    public class MemoEditSettings : TextEditSettings
    {
    }
}
