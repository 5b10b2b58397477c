// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a grid's data
// controller, reduced to the row the view's focus stands on.
namespace DevExpress.Xpf.Grid
{
    public class GridDataController
    {
        private readonly DataControlBase dataControl;

        public GridDataController(DataControlBase dataControl)
        {
            this.dataControl = dataControl;
        }

        /// <summary>The focused row of the view (the new-item row when no view is set).</summary>
        public GridControllerRow CurrentControllerRow => new GridControllerRow(dataControl.View?.FocusedRowHandle ?? DataControlBase.NewItemRowHandle);
    }

    public class GridControllerRow
    {
        public GridControllerRow(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }

        /// <summary>Whether the row is the row for a new record.</summary>
        public bool IsNewItem => RowHandle == DataControlBase.NewItemRowHandle;
    }
}
