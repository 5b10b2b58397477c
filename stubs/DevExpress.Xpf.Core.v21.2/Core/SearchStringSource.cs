// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): where a view's search
// text comes from.
namespace DevExpress.Xpf.Core
{
    public enum SearchStringSource
    {
        SearchPanel
    }
}
