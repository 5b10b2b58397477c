// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): how a pivot grid is laid
// out on printed pages.
namespace DevExpress.Xpf.PivotGrid.Printing
{
    public enum PrintLayoutMode
    {
        Auto,
        SinglePageLayout,
        MultiplePagesLayout
    }
}
