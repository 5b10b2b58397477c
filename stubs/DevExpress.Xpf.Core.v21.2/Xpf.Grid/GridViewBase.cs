// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the base of the grid
// control's views.
namespace DevExpress.Xpf.Grid
{
    public abstract class GridViewBase : DataViewBase
    {
        public bool ShowGroupPanel { get; set; }

        public GroupSummaryDisplayMode GroupSummaryDisplayMode { get; set; }

        /// <summary>The grid control the view belongs to.</summary>
        public GridControl Grid => DataControl as GridControl;
    }
}
