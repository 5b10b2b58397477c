// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the root group of a
// form layout.
namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControl : LayoutGroup
    {
    }
}
