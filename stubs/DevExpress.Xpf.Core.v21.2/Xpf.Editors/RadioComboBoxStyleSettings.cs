// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a combo box editor
// showing its items as one item picked with radio buttons.
namespace DevExpress.Xpf.Editors
{
    public class RadioComboBoxStyleSettings : BaseEditStyleSettings
    {
    }
}
