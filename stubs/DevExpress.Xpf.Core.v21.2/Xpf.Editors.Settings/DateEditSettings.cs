// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): date editor
// settings.
namespace DevExpress.Xpf.Editors.Settings
{
    public class DateEditSettings : BaseEditSettings
    {
    }
}
