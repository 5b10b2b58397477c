// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): which tab contents
// are kept once they were shown.
namespace DevExpress.Xpf.Core
{
    public enum TabContentCacheMode
    {
        None,
        CacheAllTabs,
        CacheTabsOnSelecting
    }
}
