// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the ids of the grid's
// built-in menu texts.
namespace DevExpress.Xpf.Grid
{
    public enum GridControlStringId
    {
        MenuFooterSum,
        MenuFooterMin,
        MenuFooterMax,
        MenuFooterCount,
        MenuFooterAverage,
        MenuFooterCustomize
    }
}
