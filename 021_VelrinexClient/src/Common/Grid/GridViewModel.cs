#nullable enable
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.SortInfo;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Common.Grid
{
	public class GridViewModel : DatabaseObjectPresenterViewModelBase, IGridViewModelPlatformSpecificPatch
	{
		#region	Constants

		public class PropertyNames : DatabaseObjectPresenterViewModelBase.PropertyNames
		{
			public const string ColumnViewModels = "ColumnViewModels";
			public const string Filter = "Filter";
			public const string FilterName = "FilterName";
			public const string FormatConditions = "FormatConditions";
			public const string GroupCount = "GroupCount";
			public const string HasCheckedOutDocument = "HasCheckedOutDocument";
			public const string IsEmbedded = "IsEmbedded";
			public const string MaxRecords = "MaxRecords";
			public const string OrderBy = "OrderBy";
			public const string SelectedRowPrimary = "SelectedRowPrimary";
			public const string SelectedRows = "SelectedRows";
			public const string SortInfos = "SortInfos";
			public const string Variables = "Variables";
		}

		#endregion

		#region	Class variables

		private static readonly Type ThisType = typeof(GridViewModel);

		#endregion

		#region	Instance variables

		private List<GridColumnViewModel>? _columnViewModels;
		private GridDatabaseObjectContainer? _databaseObJectContainer;
		private cFilter? _filter;
		private string? _filterName;
		private IList<FormatConditionXml>? _formatConditions;
		private int _groupCount;
		private bool _isEmbedded;
		private int _maxRecords;
		private cOrderBy? _orderBy;
		private IDataRow? _selectedRowPrimary;
		private IEnumerable<IDataRow>? _selectedRows;
		private List<string>? _selectedRowsGuids;
		private IList<SortInfoXml>? _sortInfos;
		private readonly GridType _type;
		private ObservableCollection<DashboardVariableWithValueViewModel>? _variables;

		#endregion

		#region	Constructor, destructor

		protected GridViewModel(GridType type)
		{
			_type = type;
		}

		public static GridViewModel Create(GridType type)
		{
			switch (type)
			{
				case GridType.Normal:
				case GridType.DropDown:
				case GridType.Detail:
				case GridType.BI:
					return new GridViewModel(type);

				case GridType.Selection:
				case GridType.MultiSelection:
					// Both selection types share one class; the bool tells it whether several rows
					// may be chosen.
					return new SelectionGridViewModel(type == GridType.MultiSelection);

				case GridType.Lua:
				case GridType.Tile:
				case GridType.ObjectInfo:
					return new GridViewModel(type);

				// An unknown type is logged and still yields a plain grid instead of throwing.
				default:
					Log.Warn(ThisType, "Tried to create grid view model with invalid type.");
					return new GridViewModel(type);
			}
		}

		#endregion

		#region	[Public] Properties

		public List<GridColumnViewModel>? ColumnViewModels
		{
			get => _columnViewModels;
			set
			{
				// Ist es dasselbe?
				if (_columnViewModels != null && Equals(_columnViewModels, value))
					return;

				_columnViewModels = value;
				OnPropertyChanged(PropertyNames.ColumnViewModels);
			}
		}

		public override IDatabaseObjectContainer DatabaseObjectContainer => _databaseObJectContainer ?? (_databaseObJectContainer = new GridDatabaseObjectContainer(this));

		public cFilter? Filter
		{
			get => _filter;
			set
			{
				// While the field is null every set, even to null again, is stored and raises a
				// change; afterwards only a value that is not Equals to the current one does.
				if (_filter == null || !Equals(_filter, value))
				{
					_filter = value;
					OnPropertyChanged(PropertyNames.Filter);
				}
			}
		}

		public string? FilterName
		{
			get => _filterName ?? TransientHiddenData?.FilterSettings.ActiveFilter.Name;
			set
			{
				// A value ending in DefaultFilterName, compared without case, is ignored and
				// leaves the field as it was, so the getter keeps falling back to the active
				// filter name. Null does not end with it, so null is stored and re-enables that
				// fallback.
				if (value?.EndsWith(DefaultFilterName, StringComparison.OrdinalIgnoreCase) != true)
				{
					_filterName = value;
					OnPropertyChanged(PropertyNames.FilterName);
				}
			}
		}

		public IList<FormatConditionXml>? FormatConditions
		{
			get => _formatConditions;
			set
			{
				// Only reference identity is checked, so assigning a new list with the same
				// contents still raises a change.
				if (ReferenceEquals(_formatConditions, value))
					return;

				_formatConditions = value;
				OnPropertyChanged(PropertyNames.FormatConditions);
			}
		}

		public int GroupCount
		{
			get => _groupCount;
			set
			{
				if (_groupCount == value)
					return;

				_groupCount = value;
				OnPropertyChanged(PropertyNames.GroupCount);
			}
		}

		public bool IsEmbedded
		{
			get => _isEmbedded;
			set
			{
				if (_isEmbedded == value)
					return;
				_isEmbedded = value;
				OnPropertyChanged(PropertyNames.IsEmbedded);
			}
		}

		public virtual int MaxRecords
		{
			// A stored value of 0 means unset and reads as 150, so setting 0 never yields a zero
			// limit; the setter still compares against the raw field, so setting 150 while unset
			// raises a change.
			get => _maxRecords != 0 ? _maxRecords : 150;
			set
			{
				if (_maxRecords == value)
					return;
				_maxRecords = value;
				OnPropertyChanged(PropertyNames.MaxRecords);
			}
		}

		public cOrderBy? OrderBy
		{
			get => _orderBy;
			set
			{
				// As with Filter, a null field makes every set raise a change, including null to
				// null.
				if (_orderBy == null || !Equals(_orderBy, value))
				{
					_orderBy = value;
					OnPropertyChanged(PropertyNames.OrderBy);
				}
			}
		}

		public IGridViewModelPlatformSpecificPatch PlatformSpecificPatch
		{
			get => (IGridViewModelPlatformSpecificPatch)base.PlatformSpecificPatch;
			set => base.PlatformSpecificPatch = value;
		}

		/// <summary>
		/// Wird genutzt um Elemente an dieser Zeile nutzen zu können 
		/// (Bspw. im Bilaeditor zieht er sie im SqlEditor nach, wir die Zeile geändert)
		/// </summary>
		public IDataRow? SelectedRowPrimary
		{
			get => _selectedRowPrimary;
			set
			{
				if (_selectedRowPrimary == value)
					return;

				_selectedRowPrimary = value;

				// The work menu is told before PropertyChanged fires, so it sees the new row
				// first; when no own menu exists or it is not a GridWorkMenu nothing is notified.
				var gridWorkMenu = WorkMenuOwn as GridWorkMenu;
				gridWorkMenu?.OnSelectedRowPrimaryChanged();
				OnPropertyChanged(PropertyNames.SelectedRowPrimary);
			}
		}

		public override string? SelectedGuid => SelectedRowPrimary?.GetGuid();

        /// <summary>
        /// Wird genutzt um Elemente an dieser Zeile nutzen zu können 
        /// (Bspw. im Bilaeditor zieht er sie im SqlEditor nach, wir die Zeile geändert)
        /// </summary>
        public IEnumerable<IDataRow>? SelectedRows
		{
			get => _selectedRows;
			set
			{
				if (_selectedRows == value)
					return;

				_selectedRows = value;
				// The cached GUID list is dropped so SelectedGuids rebuilds it from the new rows
				// on next read. Changing the contents of the same enumerable does not clear it.
				_selectedRowsGuids = null;
				OnPropertyChanged(PropertyNames.SelectedRows);
			}
		}

		private List<string> GetSelectedRowsGuids()
		{
			// A null selection gives an empty list with capacity 0.
			return SelectedRows?.Select(idr => idr.GetGuid()).ToList() ?? new(0);
		}

		/// <summary>
		/// Built once per SelectedRows assignment and reused; with no selection the list is empty,
		/// never null.
		/// </summary>
		public override List<string> SelectedGuids => _selectedRowsGuids ?? (_selectedRowsGuids = GetSelectedRowsGuids());

		public IList<SortInfoXml>? SortInfos
		{
			get => _sortInfos;
			set
			{
				if (_sortInfos == value)
					return;

				_sortInfos = value;
				OnPropertyChanged(PropertyNames.SortInfos);
			}
		}

		public GridType Type => _type;

		public ObservableCollection<DashboardVariableWithValueViewModel>? Variables
		{
			get => _variables;
			set
			{
				if (_variables == value)
					return;

				_variables = value;
				OnPropertyChanged(PropertyNames.Variables);
			}
		}

		public RelayCommand? DoubleClickCommand => _doubleClickCommand ??= new RelayCommand(DoubleClickHandler, CanExecuteDoubleClick);
		private RelayCommand? _doubleClickCommand;

		public void DoubleClickHandler()
		{
			// Lua and ObjectInfo grids do not react to a double click; they return here.
			if (!ShouldExecuteDoubleClick) return;

			DoubleClickHandlerImpl();
		}

		/// <summary>
		/// async void because it is called from a command handler; exceptions after an await are
		/// not returned to the caller.
		/// </summary>
		protected virtual async void DoubleClickHandlerImpl()
		{
			// With a detail view the selected row is opened there, or a new document is created
			// when no row is selected; otherwise the selected object itself is opened.
			if (await DatabaseObject.HasDetailViewAsync())
				await OpenDetailView();
			else
				await OpenSelectedObject();
		}

		/// <summary>
		/// Allows to override the default condition to enable/disable the controls related to 
		/// <see cref="DoubleClickCommand"/>.
		/// </summary>
		public virtual bool CanExecuteDoubleClick() => true;

		protected override void PageClosedImpl()
		{
			var shouldReloadDatabaseOnClose = false;
			var gridType = Type;

			// Detail, DropDown, BI and unknown types are logged but still schedule a reload, the
			// same as Normal, Tile and ObjectInfo; only Selection, MultiSelection and Lua skip it.
			switch (gridType)
			{
				case GridType.Normal:
				case GridType.Tile:
				case GridType.ObjectInfo:
					shouldReloadDatabaseOnClose = true;
					break;

				case GridType.Selection:
				case GridType.MultiSelection:
				case GridType.Lua:
					shouldReloadDatabaseOnClose = false;
					break;

				case GridType.Detail:
				case GridType.DropDown:
				case GridType.BI:
				default:
					Log.Warn(this, "Unexpected grid type on page close.");
					shouldReloadDatabaseOnClose = true;
					break;
			}

			if (!shouldReloadDatabaseOnClose)
				return;

			WorkspacesHelpers.ScheduleReloadDialog(this);
		}

		public RelayCommand ReloadCommand =>_reloadCommand ??= new RelayCommand(ReloadCommandHandler, CanExecuteReload);
		private RelayCommand? _reloadCommand;

		private async void ReloadCommandHandler()
		{
			await ReloadHandler();
		}

		public async Task ReloadHandler()
		{
			// CanExecuteReload always returns true, so the reload always runs and forces a load by
			// passing true.
			if (CanExecuteReload())
				await LoadObjectAsync(true);
		}

		public bool CanExecuteReload() => true;

		/// <summary>
		/// Copies rows to clipboard
		/// </summary>
		public void CopyToClipboard()
		{
			PlatformSpecificPatch.CopyToClipboard();
		}

		/// <summary>
		/// Neue Grid-Values-Quelle setzen. Bspw. nach der Sortierung; nach dem Neuladen der Datenbank
		/// </summary>
		public void ResetDataSource(IEnumerable<IDataRow> dataRows) => PlatformSpecificPatch.ResetDataSource(dataRows);

		/// <summary>
		/// Markiert alle Zeilen
		/// </summary>
		public void SelectAll() => PlatformSpecificPatch.SelectAll();

		public event EventHandler? DatabaseReloading;

		private void OnDatabaseReloading()
		{
			// Copying the delegate to a local keeps a handler removed on another thread from
			// causing a null call between check and invoke.
			var loadingEvent = DatabaseReloading;
			loadingEvent?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler? DatabaseReloaded;

		private void OnDatabaseReloaded()
		{
			var loadingEvent = DatabaseReloaded;
			loadingEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reload the database and subsequently the grid. Fires "DatabaseReloading" before and "DatabaseReloaded" after the
		/// database reload.
		/// </summary>
		public async Task ReloadDatabase()
		{
			// Without a model there is nothing to reload, so no events fire and no progress
			// indicator shows.
			if (DatabaseObject == null)
				return;

			await ExecuteWithProgressIndicator(ReloadDatabaseCore);
		}

		private async Task ReloadDatabaseCore()
		{
			// The order is fixed: listeners hear Reloading before the server call and Reloaded
			// only after the grid rows were reset from the new table.
			OnDatabaseReloading();
			await GridViewModelHelpers.ReloadOnlyDatabase(this);
			ResetToDataTable();
			OnDatabaseReloaded();
		}

		/// <summary>
		/// Reload only the data table itself.
		/// </summary>
		public async Task ReloadDataTable()
		{
			// Only the table is replaced; the grid rows are not reset here.
			DataTable = await GridViewModelHelpers.ReloadOnlyDataTable(this);
		}

		/// <summary>
		/// Sets the data table, if given, and resets the data rows.
		/// </summary>
		/// <param name="dataTable">
		/// The <paramref name="dataTable"/> that will be set as the new source. Omit passing this and the
		/// current data table will be used instead.
		/// </param>
		protected void ResetToDataTable(ServerConnectorDataTable? dataTable = null)
		{
			// A null argument keeps the current DataTable and only refreshes the rows from it.
			if (dataTable != null)
				DataTable = dataTable;

			ResetDataSource(DataTable.Rows);
		}

		public GridWorkMenu? WorkMenuOwn => (GridWorkMenu?)base.WorkMenuOwn;

		/// <summary>
		/// Returns the active work menu or null if no work menu is active.
		/// </summary>
		public GridWorkMenu WorkMenuActive
		{
			// The cast throws if the active base menu is not a GridWorkMenu, despite the summary.
			get => (GridWorkMenu)base.WorkMenuActive;
			set => base.WorkMenuActive = value;
		}

		protected override DatabaseObjectPresenterWorkMenuBase CreateOwnWorkMenu() => new GridWorkMenu(this);

		protected override async Task OnSearchTextChangedImpl(string searchText)
		{
			// A filter must exist before the search clause is written into it.
			Filter = Filter ?? new cFilter();

			// When a variable is bound to the filter text control, the search goes through that
			// variable and only the table is reloaded; the search-column clause is not built.
			if (DashboardVariableViewModelHelpers.GetFilterTextControlTypedVariables<DashboardVariableWithValueViewModel>(Variables).Any())
			{
				await ReloadDataTable();
				return;
			}

			// The where clause is written into Filter in place, and then the whole database is
			// reloaded with it.
			QueryHelper.CreateWhereClauseForSearch(Filter, searchText, DatabaseObject.SearchColumns);
			await ReloadDatabase();
		}

		public async Task OpenDetailView()
		{
			await ExecuteWithProgressIndicator(OpenDetailViewCore);
		}

		private async Task OpenDetailViewCore()
		{
			if (SelectedRowPrimary != null)
				await OpenSelectedDocument(null);
			else
				await CreateNewDocument();
		}

		private bool ShouldExecuteDoubleClick
		{
			get
			{
				switch (Type)
				{
					case GridType.Lua:
					case GridType.ObjectInfo:
						return false;

					default:
						return true;
				}
			}
		}

		#endregion

		#region	[Public] Methods

		public void ExecuteWithProgressIndicator(Action action, bool suppressExceptions = false)
		{
			// IsEmbedded is passed on so embedded grids can show progress differently.
			Pagex.ExecuteWithProgress(this, action, IsEmbedded, suppressExceptions);
		}

		public async Task ExecuteWithProgressIndicator(Func<Task> asyncFunc, bool suppressExceptions = false)
		{
			await Pagex.ExecuteWithProgress(this, asyncFunc, IsEmbedded, suppressExceptions);
		}

		/// <summary>
		/// Returns the view model's type's name with a summary of its state.
		/// </summary>
		public override string? ToString()
		{
			// Null columns give empty joined strings instead of throwing.
			var columnViewModels = ColumnViewModels ?? Enumerable.Empty<GridColumnViewModel>();

			var columnNames = GeneralHelpers.Join(columnViewModels.Select(cvm => cvm.FieldName), ", ");
			var cvmColumnWidths = GeneralHelpers.Join(columnViewModels.Select(cvm => cvm.Width), ", ");
			var cvmHorizontalAligment = GeneralHelpers.Join(columnViewModels.Select(cvm => cvm.HorizontalAlignment), ", ");

			var info = new
			{
				Columns = columnNames,
				Widths = cvmColumnWidths,
				Alignments = cvmHorizontalAligment,
				OrderBy,
				MaxRecords,
				Database = DatabaseObject?.GUID,
				Filter
			}.ToString();

			return "Grid: " + base.ToString() + info;
		}

		#endregion

		/// <summary>
		/// The grid that shows the model's rows; the grid's container hands its work to it.
		/// </summary>
		public Velrinex.Client.Windows.Controls.VelrinexGrid DataLocation { get; set; }

		/// <summary>
		/// The record of the focused row: its GUID as the key.
		/// </summary>
		public (string Key, object Row) CurrentRecord => (this.SelectedGuid, this.SelectedRowPrimary);

		/// <summary>
		/// Makes the commands that run desktop extensions in this model.
		/// </summary>
		public GridDesktopExtensionRunner DesktopExtensionRunner => new GridDesktopExtensionRunner(this);

		public class GridDesktopExtensionRunner
		{
			private readonly GridViewModel viewModel;

			public GridDesktopExtensionRunner(GridViewModel viewModel)
			{
				this.viewModel = viewModel;
			}

			/// <summary>
			/// A command that runs the extension's Lua script with the model as its container.
			/// </summary>
			public System.Windows.Input.ICommand CreateCommand(Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models.DesktopExtensionModel extension)
			{
				return new CommunityToolkit.Mvvm.Input.RelayCommand(Velrinex.Client.Controls.Dashboard.Utility.Helpers.LuaHelper.CreateClickActionForExtension(this.viewModel, extension));
			}
		}

		/// <summary>
		/// The filter name a design gets when it names none; such a name is not kept as the
		/// model's filter name.
		/// </summary>
		private const string DefaultFilterName = "Default";

		/// <summary>
		/// What the grid keeps for the session only (it is not saved with the design): the filter
		/// settings in force. Null until set.
		/// </summary>
		public GridTransientData? TransientHiddenData { get; set; }

		public class GridTransientData
		{
			public GridFilterSettings FilterSettings { get; } = new GridFilterSettings();
		}

		public class GridFilterSettings
		{
			public GridActiveFilter ActiveFilter { get; set; } = new GridActiveFilter();
		}

		public class GridActiveFilter
		{
			public string? Name { get; set; }
		}

		/// <summary>
		/// Reads the object's rows again (forced or not, the whole object is read).
		/// </summary>
		private Task LoadObjectAsync(bool force)
		{
			return ReloadDatabase();
		}

		/// <summary>
		/// Opens the record of the selected row: in the grid that shows the model where there is
		/// one, else for editing.
		/// </summary>
		private async Task OpenSelectedObject()
		{
			if (DataLocation != null)
				await DataLocation.OpenRecordAsync(SelectedGuid);
			else
				await Edit(null);
		}

		private Task<bool> OpenSelectedDocument(EditOptions? editOptions)
		{
			return Edit(editOptions);
		}

		private Task<bool> CreateNewDocument()
		{
			return AddNew();
		}
	}

	public static partial class GridViewModelHelpers
	{
		/// <summary>
		/// Reads the object's field definitions from the server again, then its rows into the
		/// model's table (ReloadDataTable).
		/// </summary>
		public static async Task ReloadOnlyDatabase(GridViewModel viewModel)
		{
			await viewModel.Connector.SetDatabaseObjectFieldsAndChilds(viewModel.DatabaseObject.Name);
			await viewModel.ReloadDataTable();
		}

		/// <summary>
		/// A new table of the model's object, read with the model's filter.
		/// </summary>
		public static async Task<ServerConnectorDataTable> ReloadOnlyDataTable(GridViewModel viewModel)
		{
			var dataTable = new ServerConnectorDataTable(viewModel.Connector, viewModel.DatabaseObject.Name, viewModel.DataTable?.FieldNames);
			await dataTable.Open(viewModel.Filter);
			return dataTable;
		}
	}

	internal static class WorkspacesHelpers
	{
		/// <summary>
		/// The closed page's object is read again once the dispatcher is free.
		/// </summary>
		public static void ScheduleReloadDialog(GridViewModel viewModel)
		{
			Application.Current?.Dispatcher.BeginInvoke(new Action(async () => await viewModel.ReloadHandler()));
		}
	}

	internal static class QueryHelper
	{
		/// <summary>
		/// Writes the search into the filter in place of an earlier one: a full-text comparison,
		/// or, where search columns are given, one comparison per column (any may match). An empty
		/// search text only removes the earlier search.
		/// </summary>
		public static void CreateWhereClauseForSearch(cFilter filter, string searchText, IList<string>? searchColumns)
		{
			filter.Comparisons.RemoveAll(comparison => comparison.Comparison == eFieldComparison.FullText
				|| (comparison.Filter != null && comparison.Filter.Comparisons.All(sub => sub.Comparison == eFieldComparison.Contains && sub.Conjunction == eFieldConjunction.OR)));
			if (string.IsNullOrWhiteSpace(searchText))
				return;

			if (searchColumns == null || searchColumns.Count == 0)
			{
				filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, string.Empty, eFieldComparison.FullText, searchText.Trim()));
				return;
			}

			var search = new cFilter();
			foreach (string column in searchColumns)
				search.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, column, eFieldComparison.Contains, searchText.Trim()));
			filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, search));
		}
	}

	internal static class Pagex
	{
		/// <summary>
		/// Runs the work with the page's progress indicator; an embedded grid shows none of its
		/// own (its host shows the progress).
		/// </summary>
		public static void ExecuteWithProgress(GridViewModel viewModel, Action action, bool isEmbedded, bool suppressExceptions)
		{
			((DatabaseObjectPresenterViewModelBase)viewModel).ExecuteWithProgressIndicator(action, !isEmbedded, suppressExceptions);
		}

		public static Task ExecuteWithProgress(GridViewModel viewModel, Func<Task> asyncFunc, bool isEmbedded, bool suppressExceptions)
		{
			return ((DatabaseObjectPresenterViewModelBase)viewModel).ExecuteWithProgressIndicator(asyncFunc, !isEmbedded, suppressExceptions);
		}
	}
}
