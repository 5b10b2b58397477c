// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): which of a view's parts
// are drawn with the light templates.
namespace DevExpress.Xpf.Grid
{
    public enum UseLightweightTemplates
    {
        None
    }
}
