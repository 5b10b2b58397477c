// Stand-in for the WPF control suite's check box editor (see DevExpress.Xpf.Core.v21.2.csproj): a
// plain WPF check box.
namespace DevExpress.Xpf.Editors
{
    public class CheckEdit : System.Windows.Controls.CheckBox
    {
    }
}
