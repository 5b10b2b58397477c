using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls;



public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid {
        /// <summary>
        /// Reloads the active table unless the grid is a report grid or already disposed; a
        /// master-detail grid always reloads regardless of forceRefresh.
        /// </summary>
        public async Task LoadData(bool forceRefresh = false, bool setColumns = true, string selectedGuid = null) {

			if (DataTableActive == null)
				return;

			if (Velrinex.Client.Windows.Controls.GridType.Report == GridType)
				return;

			if (disposed)
				return;

			if (Hierarchytype == GridHierarchyType.MasterDetail)
				forceRefresh = true;

			string currentGuid = DataTableActive.Guid;

			WriteLog($"LoadData {GridName}, {currentGuid}, force: {forceRefresh}.", null, "Grid");

			// A pending selection takes precedence over the argument and is used only once,
			// because it is cleared here.
			selectedGuid = PendingSelectedGuid ?? selectedGuid;
			PendingSelectedGuid = null;

			this.CurrentExtensionModels = null;

			try {

				BusyIndicator.Set(true);
				isGroupedView = true;

				bool isLoaded = false;
				object result = null;

				// For a non-cached grid the result is the server's last-change value, or the
				// current time when forced; it is stored in selectedRecord after a successful
				// load.
				if (!IsCached) {
					if (forceRefresh)
						result = DateTime.Now;
					else
						result = await DataTableActive.Connector.GetLastChangeAsync(currentGuid);
				}

				// The await above can finish after the control has been disposed, so the check is
				// repeated before any UI state is touched.
				if (disposed)
					return;

				if (!forceRefresh) {
					if (selectedRecord == null)
						isLoaded = true;
					else if (IsCached) {
						SetBusy(false);
						UpdateStatus();
						return;
					}
					else
						isLoaded = true;
				}

				if (isLoaded || forceRefresh) {
					Stopwatch timer = Stopwatch.StartNew();
					WriteLog(string.Concat("LoadData start (", currentGuid, ")."), null, "Grid");

					string label = null;
					// The layout is saved only when columns exist, so that it can be restored
					// after rebinding.
					if (CurrentGrid.Columns.Count > 0)
						label = SaveLayout();

					isDataBound = setColumns;
					SetModified(false);

					// Detail grids without a fixed offset page by start index: the first page
					// starts at 0, later pages start after the rows already loaded.
					if (GridType == Velrinex.Client.Windows.Controls.GridType.Detail && !HasFixedOffset) {
						if (IsFirstPage)
							DataTableActive.StartIndex = 0;
						else
							DataTableActive.StartIndex = LoadedRowCount + 1;
					}

					if (GridType == Velrinex.Client.Windows.Controls.GridType.DropDown) {
						if (DataTableActive?.DataSource != null) {
							DataTableActive.DataTable.Rows.Clear();
							DataTableActive.DataTable.AcceptChanges();
						}

						if (GridType != Velrinex.Client.Windows.Controls.GridType.DropDown) {
							await ExtensionHandler.BeforeLoadAsync(this, null);
							await ExtensionHandler.LoadAsync(null, forceRefresh);
						}

						if (DataTableActive.DataTable == null || GridType != Velrinex.Client.Windows.Controls.GridType.Detail)
							await ApplyFilterAsync(DataTableActive.Filter, DataTableActive.FilterText, false, false);

						if (GridType == Velrinex.Client.Windows.Controls.GridType.Detail) {
							await LoadMasterDataAsync();
							await RefreshAsync(false, false, null, true, false, null);
						}

						PrepareColumns();

						try {
							await BindTableAsync(DataTableActive.DataTable, setColumns);
						}
						catch (Exception e) {
							LogError(e, "Grid");
							gridDataControl1.Columns.Clear();
							await BindTableAsync(DataTableActive.DataTable, setColumns);
						}

						if (!(myTableView is TreeListView))
							CurrentGrid.RefreshData();

						if (selectedGuid != string.Empty)
							SelectItemByGuid(selectedGuid);

						UpdateSummaries();

						afterRefreshEventHandler?.Invoke(this, new GridAfterRefreshEventArgs(false));
					}
					else {
						var context = new GridLoadContext(this);
						context.Filter = DataTableActive.Filter;
						context.FilterText = DataTableActive.FilterText;
						filterText2 = DataTableActive.FilterText;
						quickFilter = DataTableActive.Filter;
						context.Append = false;
						context.SelectedGuid = selectedGuid;
						isDirty = true;

						await LoadTableData(context, setColumns);
					}

					if (label != null && (!isSearchEnabled || !isSearching))
						await RestoreLayoutAsync(label);

					selectedRecord = result;

					timer.Stop();
					WriteLog($"LoadData {currentGuid} done in {timer.ElapsedMilliseconds} ms.", null, "Grid");
				}
			}
			finally {
				BusyIndicator.Set(false);
				isGroupedView = false;
				isDataBound = false;
				DvRefreshingAfterSave = false;
				ExtensionHandler.SetRunning(false);
				WriteLog(string.Concat("LoadData end (", currentGuid, ")."), null, "Grid");
			}

			if (Hierarchytype == GridHierarchyType.MasterDetail) {
				bool columnsLoaded = false;
				if (ParentGrid != null) {
					columnsLoaded = ParentGrid.isColumnsLoaded;
					// The parent's columns-loaded flag is passed to this grid once and then
					// cleared on the parent.
					ParentGrid.isColumnsLoaded = false;
				}
				SetColumnsLoaded(columnsLoaded);
			}
		}
    }
