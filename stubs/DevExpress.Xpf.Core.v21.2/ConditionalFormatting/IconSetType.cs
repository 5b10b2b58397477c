// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the kind of a built-in
// icon set; the stand-in knows none but the unset value.
namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum IconSetType
    {
        None
    }
}
