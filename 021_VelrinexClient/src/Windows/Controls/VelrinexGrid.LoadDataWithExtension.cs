/*
 * Loads a grid's rows from its connector table and rebinds them. LoadData first returns early for
 * several cases, then asks the server for the object's last-change stamp unless the grid is cached
 * or the load is forced, and decides whether to reload. A drop-down grid clears its table,
 * reapplies the filter and binds the table's default view directly; other grids pass a load
 * context to LoadTableData. The finally block resets the busy and load flags on every exit, and a
 * master-detail grid then takes over its master's columns-loaded flag. GridExtensionHandler,
 * created per grid on first use, marks a load as running and runs the extension once unless the
 * load is forced.
 */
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
        public async Task LoadData(bool forceRefresh = false, bool setColumns = true, string selectedGuid = null) {

			if (ConnectorDataTable == null)
				return;

			if (Velrinex.Client.Windows.Controls.GridType.Report == GridType)
				return;

			if (disposed)
				return;

			// Master-detail grids always reload, so the cached and unchanged-record shortcuts
			// below never apply to them.
			if (hierarchyType == GridHierarchyType.MasterDetail)
				forceRefresh = true;

			string currentGuid = ConnectorDataTable.Item("GUID")?.ToString();

			this.Log($"LoadData {ObjectName}, {currentGuid}, force: {forceRefresh}.", null, "Grid");

			// A queued guid wins over the argument and is cleared, so it applies to a single load
			// only.
			selectedGuid = PendingSelectedGuid ?? selectedGuid;
			PendingSelectedGuid = null;

			this.CurrentExtensionModels = null;

			try {

				BusyIndicator.Set(true);
				isGroupedView = true;

				bool isLoaded = false;
				object result = null;

				// The value put into result is stored as selectedRecord at the end; a forced load
				// uses the current time, and a cached grid keeps null.
				if (!IsCached) {
					if (forceRefresh)
						result = DateTime.Now;
					else
						result = await ConnectorDataTable.Connector.GetLastChangeDatabaseObjectAsync(ConnectorDataTable.ObjectName);
				}

				// The await above can outlast the grid, so stop if it was disposed meanwhile; the
				// finally block still runs.
				if (disposed)
					return;

				// Trace: with no forced load and selectedRecord null (first load) the grid loads;
				// with a cached grid and a stored record it clears busy, updates status and
				// returns; otherwise it loads.
				if (!forceRefresh) {
					if (selectedRecord == null)
						isLoaded = true;
					else if (IsCached) {
						BusyIndicator.Set(false);
						UpdateStatus();
						return;
					}
					else
						isLoaded = true;
				}

				if (isLoaded || forceRefresh) {
					Stopwatch timer = Stopwatch.StartNew();
					this.Log(string.Concat("LoadData start (", currentGuid, ")."), null, "Grid");

					string label = null;
					// The current layout is captured before rebinding so RestoreLayoutAsync can
					// put it back afterwards.
					if (gridDataControl1.Columns.Count > 0)
						label = GetLayoutXml();

					isDataBound = setColumns;
					SetModified(false);

					if (GridType == Velrinex.Client.Windows.Controls.GridType.Detail && !HasFixedOffset) {
						// First page starts at index 0; later pages start after the loaded rows,
						// e.g. 50 loaded rows gives a start index of 51.
						if (IsFirstPage)
							ConnectorDataTable.StartIndex = 0;
						else
							ConnectorDataTable.StartIndex = LoadedRowCount + 1;
					}

					if (GridType == Velrinex.Client.Windows.Controls.GridType.DropDown) {
						if (ConnectorDataTable?.Table != null) {
							// AcceptChanges after clearing keeps the removed rows from lingering
							// as pending deletions.
							ConnectorDataTable.Table.Rows.Clear();
							ConnectorDataTable.Table.AcceptChanges();
						}

						if (GridType != Velrinex.Client.Windows.Controls.GridType.DropDown) {
							await ExtensionHandler.BeforeLoadAsync(this, null);
							await ExtensionHandler.LoadAsync(null, forceRefresh);
						}

						if (ConnectorDataTable.Table == null || GridType != Velrinex.Client.Windows.Controls.GridType.Detail)
							await ApplyFilterAsync(ConnectorDataTable.Filter, ConnectorDataTable.FilterText, false, false);

						if (GridType == Velrinex.Client.Windows.Controls.GridType.Detail) {
							await LoadMasterDataAsync();
							await LoadFilteredSettingsAsync(false, false, null, true, false, null);
						}

						PrepareColumns();

						try {
							// The rows are bound through DetailItemSource; the columns come from the table when asked.
							gridDataControl1.AutoPopulateColumns = setColumns;
							DetailItemSource = ConnectorDataTable.Table?.DefaultView;
						}
						catch (Exception e) {
							// After a failed bind the columns are cleared and the bind is tried
							// once more; a second failure propagates after the finally block runs.
							this.LogError(e, "Grid");
							gridDataControl1.Columns.Clear();
							gridDataControl1.AutoPopulateColumns = setColumns;
							DetailItemSource = ConnectorDataTable.Table?.DefaultView;
						}

						if (!(gridDataControl1.View is TreeListView))
							gridDataControl1.RefreshData();

						// An empty string skips selection; null still reaches SelectRow.
						if (selectedGuid != string.Empty)
							SelectRow(selectedGuid);

						UpdateSummaryVisibility();

						afterRefreshEventHandler?.Invoke(this, new GridAfterRefreshEventArgs(false));
					}
					else {
						// The filter and filter text go both into the context and into the fields
						// that remember the loaded filter; Append false replaces the rows instead
						// of adding a page.
						var context = new GridLoadContext(this);
						context.Filter = ConnectorDataTable.Filter;
						context.FilterText = ConnectorDataTable.FilterText;
						loadedFilterText = ConnectorDataTable.FilterText;
						quickFilter = ConnectorDataTable.Filter;
						context.Append = false;
						context.SelectedGuid = selectedGuid;
						isDirty = true;

						await LoadTableData(context, setColumns);
					}

					// Layout is restored only if one was captured and no search is running.
					if (label != null && (!isSearchEnabled || !isSearching))
						await RestoreLayoutAsync(label);

					// Storing the stamp records this load for the next call's checks.
					selectedRecord = result;

					timer.Stop();
					this.Log($"LoadData {currentGuid} done in {timer.ElapsedMilliseconds} ms.", null, "Grid");
				}
			}
			finally {
				// Runs on every exit, including the early returns after the busy indicator was
				// set, so no load flag stays set.
				BusyIndicator.Set(false);
				isGroupedView = false;
				isDataBound = false;
				DvRefreshingAfterSave = false;
				ExtensionHandler.SetRunning(false);
				this.Log(string.Concat("LoadData end (", currentGuid, ")."), null, "Grid");
			}

			// Runs only when the load did not throw; the master's flag moves to this grid and is
			// reset on the master, and with no master this grid gets false.
			if (hierarchyType == GridHierarchyType.MasterDetail) {
				bool columnsLoaded = false;
				if (MasterGrid != null) {
					columnsLoaded = MasterGrid.isColumnsLoaded;
					MasterGrid.isColumnsLoaded = false;
				}
				isColumnsLoaded = columnsLoaded;
			}
		}

		/// <summary>
		/// Created on first use by the ExtensionHandler property, giving one handler per grid.
		/// </summary>
		private GridExtensionHandler extensionHandler;

		/// <summary>Runs the listed object's extension around the grid's loads.</summary>
		private GridExtensionHandler ExtensionHandler => extensionHandler ??= new GridExtensionHandler(this);

		/// <summary>
		/// A detail grid's master records: the master grid reads its records when it holds none yet.
		/// </summary>
		private async Task LoadMasterDataAsync() {
			// Loads the master with default arguments only when it has a connector table that was
			// never filled.
			if (MasterGrid != null && MasterGrid.ConnectorDataTable != null && MasterGrid.ConnectorDataTable.Table == null)
				await MasterGrid.LoadData();
		}
    }

/// <summary>
/// Runs a grid's extension (the listed object's extension, run by the desktop) around a load:
/// before the load the handler counts as running, the load runs the extension once (again when
/// forced), and the grid ends the run when its load is done.
/// </summary>
internal sealed class GridExtensionHandler {
	private readonly VelrinexGrid grid;
	/// <summary>
	/// Set on the first run, so later unforced loads skip the extension.
	/// </summary>
	private bool hasRun;

	public GridExtensionHandler(VelrinexGrid grid) {
		this.grid = grid;
	}

	/// <summary>Whether a load of the grid is running with the extension.</summary>
	public bool IsRunning { get; private set; }

	/// <summary>
	/// Only sets IsRunning and completes at once.
	/// </summary>
	public Task BeforeLoadAsync(VelrinexGrid loadingGrid, object args) {
		IsRunning = true;
		return Task.CompletedTask;
	}

	public async Task LoadAsync(object args, bool forceRefresh) {
		// These checks come before hasRun is set, so a skipped call does not count as a run.
		if (!grid.HasExtension || string.IsNullOrWhiteSpace(grid.ExtensionScript) || grid.Desktop == null)
			return;
		if (hasRun && !forceRefresh)
			return;
		hasRun = true;
		await grid.Desktop.RunExtensionAsync(grid, grid.ObjectName);
	}

	/// <summary>
	/// The grid's finally block calls this with false to end the run.
	/// </summary>
	public void SetRunning(bool running) {
		IsRunning = running;
	}
}
