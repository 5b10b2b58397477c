// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): kinds of input mask.
namespace DevExpress.Xpf.Editors
{
    public enum MaskType
    {
        None,
        Numeric
    }
}
