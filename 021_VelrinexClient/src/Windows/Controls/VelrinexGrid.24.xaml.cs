namespace Velrinex.Client.Windows.Controls {
    using System;
    using System.Collections.Specialized;
    using System.Data;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.Controls.Classes;
    using Velrinex.Client.Windows.Controls.DefaultControls;
    using Velrinex.Forms;

    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, IFocusableElement, IReportUIGrid {

        /// <summary>
        /// Handles a drop on the grid: a detail grid first waits for and saves its master record,
        /// then the row under the pointer is noted as drop target before the items are imported.
        /// </summary>
        private async Task HandleDropAsync(DragEventArgs e) {
            if (this.GridType == GridType.Detail) {
                await this.MasterContainer.CurrentObject.WaitForPendingChangesAsync();
            }

            // The hit test runs before the master save, so the target row is taken from the grid
            // as the user saw it at drop time.
            var hitInfo = ((TableView)this.gridDataControl1.View).CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hitInfo.InRow && this.gridDataControl1.ItemsSource is DataTable dataTable) {
                this.SetDropTarget(dataTable.Rows[this.gridDataControl1.GetListIndexByRowHandle(hitInfo.RowHandle)][""].ToString());
            } else {
                this.SetDropTarget(null);
            }

            if (this.GridType == GridType.Detail) {
                // A failed master save ends the drop without importing anything, but the event is
                // still marked handled.
                if (!await this.MasterContainer.CurrentObject.SaveAsync(false)) {
                    e.Handled = true;
                    this.Log("", null, "");
                    return;
                }
                this.DetailContext.Refresh();
            }

            // An active internal drag supplies grid rows; otherwise the data is read as a file
            // drop list.
            StringCollection files = this.isDragActive ? e.GetDraggedRows() : ((DataObject)e.Data).GetFileDropList();
            await this.DropItemsAsync(files, this.isDragActive);
            e.Handled = true;
            this.Log("", null, "");
        }
    }
}
