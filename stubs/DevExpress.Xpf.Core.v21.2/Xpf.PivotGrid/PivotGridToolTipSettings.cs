// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the settings
// of the cell tool tip; kept as given.
namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridToolTipSettings
    {
        public bool ShowTotalsBeakLine { get; set; }
    }
}
