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
            StringCollection files = this.isDragActive ? Tools.ExtractDroppedFiles(e) : ((DataObject)e.Data).GetFileDropList();
            await this.DropItemsAsync(files, this.isDragActive);
            e.Handled = true;
            this.Log("", null, "");
        }

        /// <summary>
        /// The detail view around a detail grid: the master record whose children the grid shows.
        /// </summary>
        private DetailRecordContext MasterContainer => new DetailRecordContext(DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<VelrinexDetailViewEx>(this));

        private DetailRecordContext DetailContext => this.MasterContainer;

        /// <summary>
        /// The row a drop landed on (null for none).
        /// </summary>
        private void SetDropTarget(string guid) {
            this.DroppedElementOnGuid = guid;
        }

        /// <summary>
        /// Stores each dropped file as a document of the grid's object; a file that fails is
        /// reported and the rest are still stored. Files extracted for the drop (deleteFiles) are
        /// removed afterwards.
        /// </summary>
        private async Task DropItemsAsync(StringCollection files, bool deleteFiles) {
            foreach (string file in files) {
                try {
                    await DocumentManagement.SaveDocument(this.Desktop, this.Connector, this.ObjectName, file, true);
                } catch (Exception ex) {
                    this.LogWarning("Failed to Create new Document", ex);
                    Velrinex.Client.Windows.Basics.VelrinexDialog.Show(string.Format(Properties.Resources.CreateDocumentFailed, file, ex.Message), DevExpress.Xpf.Core.DialogButtons.Ok);
                } finally {
                    if (deleteFiles && System.IO.File.Exists(file)) {
                        System.IO.File.Delete(file);
                    }
                }
            }

            await this.Refresh();
        }

        /// <summary>
        /// The record of a detail view (none outside one: nothing waits, saving succeeds).
        /// </summary>
        private class DetailRecordContext {
            private readonly VelrinexDetailViewEx detailView;

            public DetailRecordContext(VelrinexDetailViewEx detailView) {
                this.detailView = detailView;
            }

            public DetailRecordContext CurrentObject => this;

            /// <summary>
            /// Lets the input and bindings the view still has queued run first.
            /// </summary>
            public Task WaitForPendingChangesAsync() {
                return this.detailView == null ? Task.CompletedTask : this.detailView.Dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Background).Task;
            }

            public Task<bool> SaveAsync(bool showData) {
                return this.detailView == null ? Task.FromResult(true) : this.detailView.SaveChangesAsync(showData);
            }

            public Task Refresh() {
                return this.detailView == null ? Task.CompletedTask : this.detailView.RefreshAsync();
            }
        }
    }
}
