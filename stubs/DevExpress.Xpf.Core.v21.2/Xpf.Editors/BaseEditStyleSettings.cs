// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how an editor shows
// its items. The stand-in draws no items, so the settings carry nothing.
namespace DevExpress.Xpf.Editors
{
    public abstract class BaseEditStyleSettings
    {
    }
}
