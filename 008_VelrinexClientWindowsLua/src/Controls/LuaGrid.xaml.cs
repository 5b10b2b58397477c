/*
 * Hosts a data grid as a user-interface element that Lua scripts can fill, query, sort, group,
 * format and subscribe to. Rows live either in an ObservableCollection of field-name-to-value
 * dictionaries held in ItemsSource, or as DataRowView items when the inner DbGridList is bound to
 * a DataTable, and most readers handle both shapes. The DbGridList_* handlers re-raise grid events
 * through the On* methods, and AddEvent turns those events into calls of named Lua functions
 * through the engine. DbGridListViewModel and Connector changes are pushed down to DbGridList in
 * OnPropertyChanged. Data, Items, Filter, MaxRecords and Add read the view model, so it must be
 * set before they are used.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Windows.ControlsV2.Grid;
using Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;
using Velrinex.Client.Windows.ControlsV2.Grid.ViewModel;
using Velrinex.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Windows.Lua.Controls.Converters;

namespace Velrinex.Client.Windows.Lua.Controls
{
	public partial class LuaGrid : UserInterfaceElement, IGrid, IUserInterfaceElement
	{
		public static readonly DependencyProperty DbGridListViewModelProperty =
			DependencyProperty.Register(nameof(DbGridListViewModel), typeof(DbGridListViewModel), typeof(LuaGrid));

		public static readonly DependencyProperty ConnectorProperty =
			DependencyProperty.Register(nameof(Connector), typeof(ServerConnector), typeof(LuaGrid));

		/// <summary>
		/// Builds a new list on each read from the grid's current selection, accepting both row
		/// shapes. DataRowView rows need a "guid" column and take values in column order;
		/// dictionary rows need a "guid" key and take values in dictionary order, with null kept as
		/// null.
		/// </summary>
		public List<ListRow> SelectedItems
		{
			get
			{
				var result = new List<ListRow>();
				var selectedItem = DbGridList.SelectedItems;
				if (selectedItem == null)
					return result;

				result.AddRange(selectedItem.OfType<DataRowView>().Select(dr => new ListRow(dr.Row["guid"].ToString(), dr.Row.ItemArray.Select(ia => ia.ToString()).ToArray())));
				result.AddRange(selectedItem.OfType<Dictionary<string, object>>().Select(dr => new { dr = dr, guid = dr.Single(ev => ev.Key == "guid").Value.ToString() }).Select(t => new ListRow(t.guid, t.dr.Select(ev => ev.Value == null ? null : ev.Value.ToString()).ToArray())));
				return result;
			}
		}

		/// <summary>
		/// Backing value for SelectedItem, overwritten by DbGridList_SelectedItemChanged when the
		/// new item is a DataRowView or a dictionary.
		/// </summary>
		private ListRow selectedItem;

		/// <summary>
		/// Backing value for SelectedIndex, set together with selectedItem by the selection-change
		/// handler.
		/// </summary>
		private int selectedIndex;

		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(LuaGrid));

		/// <summary>
		/// The setter is private; Add assigns a new dictionary collection here when the value is
		/// null, and Data, Change, Clear and Remove do nothing unless it holds that collection
		/// type.
		/// </summary>
		public object ItemsSource
		{
			get { return GetValue(ItemsSourceProperty); }
			private set { SetValue(ItemsSourceProperty, value); }
		}

		public static readonly DependencyProperty HorizontalAlignmentProperty =
			DependencyProperty.Register(nameof(HorizontalAlignment), typeof(HorizontalAlignment), typeof(LuaGrid));

		public HorizontalAlignment HorizontalAlignment
		{
			get { return (HorizontalAlignment) GetValue(HorizontalAlignmentProperty); }
			set { SetValue(HorizontalAlignmentProperty, value); }
		}

		public static readonly DependencyProperty VerticalAlignmentProperty =
			DependencyProperty.Register(nameof(VerticalAlignment), typeof(VerticalAlignment), typeof(LuaGrid));

		public VerticalAlignment VerticalAlignment
		{
			get { return (VerticalAlignment) GetValue(VerticalAlignmentProperty); }
			set { SetValue(VerticalAlignmentProperty, value); }
		}

		/// <summary>
		/// The Lua-facing "current row", passed to the OnSelectedItemChanged and OnItemClicked Lua
		/// callbacks.
		/// </summary>
		public ListRow SelectedItem
		{
			get { return selectedItem; }
			set { selectedItem = value; }
		}

		public int SelectedIndex
		{
			get { return selectedIndex; }
			set { selectedIndex = value; }
		}

		public static readonly DependencyProperty SearchFieldTextProperty =
			DependencyProperty.Register(nameof(SearchFieldText), typeof(string), typeof(LuaGrid));

		public string SearchFieldText
		{
			get { return (string) GetValue(SearchFieldTextProperty); }
			set { SetValue(SearchFieldTextProperty, value); }
		}

		public static readonly DependencyProperty ShowSearchFieldProperty =
			DependencyProperty.Register(nameof(ShowSearchField), typeof(bool), typeof(LuaGrid));

		public bool ShowSearchField
		{
			get { return (bool) GetValue(ShowSearchFieldProperty); }
			set { SetValue(ShowSearchFieldProperty, value); }
		}

		public static readonly DependencyProperty SelectedDataRowViewProperty =
			DependencyProperty.Register(nameof(SelectedDataRowView), typeof(object), typeof(LuaGrid));

		public object SelectedDataRowView
		{
			get { return GetValue(SelectedDataRowViewProperty); }
			set { SetValue(SelectedDataRowViewProperty, value); }
		}

		public static readonly DependencyProperty SelectedDataRowViewsProperty =
			DependencyProperty.Register(nameof(SelectedDataRowViews), typeof(IList), typeof(LuaGrid));

		public IList SelectedDataRowViews
		{
			get { return (IList) GetValue(SelectedDataRowViewsProperty); }
			set { SetValue(SelectedDataRowViewsProperty, value); }
		}

		public static readonly DependencyProperty AutoDeselectProperty =
			DependencyProperty.Register(nameof(AutoDeselect), typeof(bool), typeof(LuaGrid));

		public bool AutoDeselect
		{
			get { return (bool)GetValue(AutoDeselectProperty); }
			set { SetValue(AutoDeselectProperty, value); }
		}

		/// <summary>
		/// Stored in a dependency property typed as ServerConnector, so the getter casts to that
		/// class.
		/// </summary>
		public IServerConnector Connector
		{
			get { return (ServerConnector) GetValue(ConnectorProperty); }
			set { SetValue(ConnectorProperty, value); }
		}

		public DbGridListViewModel DbGridListViewModel
		{
			get
			{
				return (DbGridListViewModel)GetValue(DbGridListViewModelProperty);
			}
			set
			{
				SetValue(DbGridListViewModelProperty, value);
			}
		}

		/// <summary>
		/// Rebuilt from ItemsSource on every read, so each call yields a fresh array and costs a
		/// pass over all rows. Returns an empty array when ItemsSource is not a dictionary
		/// collection.
		/// </summary>
		public ListRow[] Data
		{
			get
			{
				ObservableCollection<Dictionary<string, object>> collection = this.ItemsSource as ObservableCollection<Dictionary<string, object>>;

				List<ListRow> result = new List<ListRow>();

				if (collection != null)
				{
					// Rows are projected in the order of the view model's FieldNames, not dictionary order,
					// so each value lines up with the column list the grid was given. A row
					// missing one of those fields makes the indexer throw, as does a row without a
					// "guid" key.
					result.AddRange(collection.OfType<Dictionary<string, object>>()
						.Select(item => item.ToDictionary(pair => pair.Key, pair => pair.Value))
						.Select(itemTmp => new { itemTmp = itemTmp, rowValues = ((List<string>)this.DbGridListViewModel.FieldNames).Select(fieldName => itemTmp[fieldName] == null ? null : itemTmp[fieldName].ToString()) })
						.Select(t => new ListRow(t.itemTmp["guid"].ToString(), t.rowValues.ToArray())));
				}

				return result.ToArray();
			}
		}

		public ListRow[] Items
		{
			get
			{
				return Data;
			}
		}

		/// <summary>
		/// Reads and writes go straight to the view model, so DbGridListViewModel must not be null.
		/// </summary>
		public cFilter Filter
		{
			get
			{
				return this.DbGridListViewModel.Filter;
			}
			set
			{
				this.DbGridListViewModel.Filter = value;
			}
		}

		public static readonly DependencyProperty AllowEditingProperty =
			DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(LuaGrid));

		public bool AllowEditing
		{
			get { return (bool)GetValue(AllowEditingProperty); }
			set { SetValue(AllowEditingProperty, value); }
		}
		public int MaxRecords
		{
			get { return this.DbGridListViewModel.MaxRecords; }
			set { this.DbGridListViewModel.MaxRecords = value; }
		}

		public static readonly DependencyProperty TextWrapProperty =
				DependencyProperty.Register(nameof(TextWrap), typeof(bool), typeof(LuaGrid));

		public bool TextWrap
		{
			get { return (bool)GetValue(TextWrapProperty); }
			set { SetValue(TextWrapProperty, value); }
		}

		object IUserInterfaceElement.Tag
		{
			get { return this.Tag; }
			set { this.Tag = value; }
		}

		/// <summary>
		/// Alignments and ShowSearchField are set before InitializeComponent, so DbGridList does
		/// not exist yet and OnPropertyChanged must tolerate a null DbGridList. Setting GridRoot's
		/// DataContext to this lets the XAML bind to this control's own dependency properties.
		/// </summary>
		public LuaGrid(ILuaEngine engine, bool isStaticGrid = false) : base(engine)
		{
			this.HorizontalAlignment = HorizontalAlignment.Left;
			this.VerticalAlignment = VerticalAlignment.Top;
			this.ShowSearchField = false;
			InitializeComponent();
			if (isStaticGrid)
			{
				this.DbGridList.SetStaticGrid();
			}
			this.GridRoot.DataContext = this;
		}

		/// <summary>
		/// Only the Windows ConditionBase wrapper can be turned into a grid condition; any other
		/// IConditionBase implementation is ignored without error.
		/// </summary>
		public void AddFormatCondition(IConditionBase condition)
		{
			var wrapper = condition as Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting.ConditionBase;
			if (wrapper == null)
				return;

			this.DbGridList.FormatConditions.Add(wrapper.ToGridCondition());
		}

		/// <summary>
		/// row must be a valid index into the dictionary collection, otherwise the indexer throws.
		/// Editing the dictionary raises no notification, so the row is written back into its slot,
		/// which makes the ObservableCollection raise a replace event and the grid redraw it.
		/// </summary>
		public void Change(int row, string column, object value)
		{
			ObservableCollection<Dictionary<string, object>> collection = this.ItemsSource as ObservableCollection<Dictionary<string, object>>;
			if (collection == null)
				return;

			var changedRow = collection[row];
			if (changedRow == null)
				return;

			changedRow[column] = value;
			collection[row] = changedRow;
		}

		public void ClearFormatConditions()
		{
			this.DbGridList.FormatConditions.Clear();
		}

		/// <summary>
		/// Only the first condition with the same Guid is removed.
		/// </summary>
		public void RemoveFormatCondition(IConditionBase condition)
		{
			// If no condition has a matching guid, Remove receives null and the list is left
			// unchanged.
			this.DbGridList.FormatConditions.Remove(this.DbGridList.FormatConditions.FirstOrDefault(fc => fc.Guid == condition.Guid));
		}

		public event SelectedItemChangedEventHandler SelectedItemChanged;

		public event CellValueChangedEventHandler CellValueChanged;

		public event ShowingEditorEventHandler ShowingEditor;

		public event RoutedEventHandler GridLoaded;

		public event SelectedItemChangedEventHandler ItemClicked;

		protected virtual void OnSelectedItemChanged(SelectedItemChangedEventArgs e)
		{
			var handler = SelectedItemChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnCellValueChanged(CellValueChangedEventArgs e)
		{
			var handler = CellValueChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnShowingEditor(ShowingEditorEventArgs e)
		{
			var handler = ShowingEditor;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnGridLoaded(RoutedEventArgs e)
		{
			var handler = GridLoaded;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnItemClicked(SelectedItemChangedEventArgs e)
		{
			var handler = this.ItemClicked;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private void DbGridList_ShowingEditor(object sender, ShowingEditorEventArgs e)
		{
			OnShowingEditor(e);
		}

		private void DbGridList_ItemClick(object sender, SelectedItemChangedEventArgs e)
		{
			OnItemClicked(e);
		}

		/// <summary>
		/// oldItem is captured before the fields are overwritten so the event carries both values.
		/// If the new item is neither a DataRowView nor a dictionary, for example null,
		/// SelectedItem and SelectedIndex keep their previous values, yet the event is still
		/// raised.
		/// </summary>
		private void DbGridList_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
		{
			var oldItem = this.SelectedItem;
			var drv = e.NewItem as DataRowView;
			if (drv != null)
			{
				this.SelectedItem = new ListRow(drv.Row["guid"].ToString(), drv.Row.ItemArray.Select(ia => ia.ToString()).ToArray());
				// The index is the row's position in the DataTable, not its place in the sorted or
				// grouped view.
				this.SelectedIndex = drv.Row.Table.Rows.IndexOf(drv.Row);
			}
			else
			{
				var dgr = e.NewItem as Dictionary<string, object>;
				if (dgr != null)
				{
					var _guid = dgr.Single(ev => ev.Key == "guid").Value.ToString();
					this.SelectedItem = new ListRow(_guid, dgr.Select(ev => ev.Value == null ? null : ev.Value.ToString()).ToArray());
					// Looks the guid up in a fresh Items array, which rebuilds every row;
					// FindIndex yields -1 when no row has that guid.
					this.SelectedIndex = this.Items.ToList().FindIndex(d => d.Guid.ToString() == _guid);
				}
			}

			OnSelectedItemChanged(new SelectedItemChangedEventArgs(null, oldItem, e.NewItem));
		}

		/// <summary>
		/// Each call adds another handler, so registering the same event twice calls the Lua
		/// function twice. An unknown event name throws inside the try and is only logged, so the
		/// caller gets no exception and nothing is registered.
		/// </summary>
		public override void AddEvent(string eventName, string luaFunctionName)
		{
			try
			{
				switch (eventName)
				{

					case "OnLoaded":
						this.GridLoaded += delegate (object sender, RoutedEventArgs args)
						{
							this.Engine.Call(luaFunctionName, this, args);
						};
						break;
					case "OnSelectedItemChanged":
						// Passes the SelectedIndex and SelectedItem fields, which
						// DbGridList_SelectedItemChanged updates before it raises this event.
						this.SelectedItemChanged += (sender, args) =>
						{
							this.Engine.Call(luaFunctionName, this, this.SelectedIndex, this.SelectedItem);
						};
						break;
					case "OnCellValueChanged":
						this.CellValueChanged += (sender, args) =>
						{
							// Dictionary rows are sent to Lua as an array of their values; any
							// other row object is passed as is.
							object rowValues = null;
							var row = args.Row as Dictionary<string, object>;
							if (row != null)
							{
								rowValues = row.Values.ToArray();
							}
							this.Engine.Call(luaFunctionName, this, args.Column.FieldName, args.Value, rowValues ?? args.Row, args.RowHandle);
						};
						break;
					case "OnShowingEditor":
						this.ShowingEditor += (sender, args) =>
						{
							this.Engine.Call(luaFunctionName, this, args);
						};
						break;
					case "OnItemClicked" :
						// Sends the stored selection fields, not data taken from the click
						// arguments, so the values are those of the last selection change.
						this.ItemClicked += (sender, args) =>
						{
							this.Engine.Call(luaFunctionName, this, this.SelectedIndex, this.SelectedItem);
						};
						break;
					default:
						throw new Exception($"Event '{eventName}' is not available in list report filter");
				}
			}
			catch (Exception ex)
			{
				this.LogError("Error on listReportFilter.AddEvent", ex);
			}
		}

		public override void Focus()
		{
			// Invoke waits until the grid has focus, and ContextIdle priority lets pending layout
			// and rendering work run first.
			Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(delegate ()
			{

				DbGridList.Focus();
			}));

		}

		private void xtpMain_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			OnCellValueChanged(e);
		}
		public void ExpandAllGroups()
		{
			this.DbGridList.ExpandAllGroups();
		}
		public void ExpandGroup(int rowHandle)
		{
			this.DbGridList.ExpandGroup(rowHandle);
		}

		public void OrderBy(string fieldName, LuaOrder order)
		{
			this.DbGridList.SetFieldOrder(fieldName, order.ToColumnSortOrder());
		}

		public void GroupBy(string fieldName, LuaOrder order)
		{
			this.DbGridList.SetGroupBy(fieldName, order.ToColumnSortOrder());
		}

		public void ClearGrouping()
		{
			this.DbGridList.ClearGrouping();
		}
		public void ClearSorting()
		{
			this.DbGridList.ClearOrderBys();
		}
		/// <summary>
		/// Both arguments are expected to be Lua tables of field and order pairs. Grouping is
		/// rebuilt before sorting, and each list first clears what the grid had, so the result
		/// replaces rather than adds to the current layout. RefreshData runs last so the grid
		/// redraws once with the final settings.
		/// </summary>
		public void SetGroupByAndOrderBy(object groups, object orders, bool expand = false)
		{
			// Non-table arguments are passed on as null to VelrinexLuaTable.
			var lGroups = LuaMethods.ProcessGridOrderBy(new VelrinexLuaTable(groups as NLua.LuaTable));
			var lOrders = LuaMethods.ProcessGridOrderBy(new VelrinexLuaTable(orders as NLua.LuaTable));
			this.ClearGrouping();
			foreach (var group in lGroups)
			{
				this.GroupBy(group.Item1, group.Item2);
			}
			this.ClearSorting();
			foreach (var order in lOrders)
			{
				this.OrderBy(order.Item1, order.Item2);
			}
			if (expand == true)
			{
				this.DbGridList.ExpandAllGroups();
			}
			this.DbGridList.RefreshData();
		}
		public void FullTextSearch(string text)
		{
			this.SearchFieldText = text;
		}
		/// <summary>
		/// Values are taken by position in FieldNames order, and a "guid" field takes row.Guid
		/// without using up a value. For example, FieldNames ["name","guid","qty"] and values
		/// ["A","5"] give name=A, guid=row.Guid, qty=5. If FieldNames has no "guid", the key is
		/// added first so Remove and the selection code can still find the row.
		/// </summary>
		public void Add(ListRow row)
		{
			if (this.ItemsSource == null)
			{
				this.ItemsSource = new ObservableCollection<Dictionary<string, object>>();
			}
			int index = 0;
			Dictionary<string, object> newRow = new Dictionary<string, object>();

			if (!((List<string>)this.DbGridListViewModel.FieldNames).Contains("guid"))
			{
				newRow.Add("guid", (object)row.Guid);
			}

			foreach (string field in (List<string>)this.DbGridListViewModel.FieldNames)
			{
				newRow.Add(field, field == "guid" ? (object)row.Guid : row[index++]);
			}

			// If ItemsSource already holds another kind of source, such as a DataTable, the built
			// row is dropped.
			if (!(this.ItemsSource is ObservableCollection<Dictionary<string, object>> data))
			{
				return;
			}
			data.Add(newRow);
		}
		public void Clear()
		{
			if (!(this.ItemsSource is ObservableCollection<Dictionary<string, object>> data))
			{
				return;
			}
			data.Clear();
		}
		public void Remove(string guid)
		{
			if (!(this.ItemsSource is ObservableCollection<Dictionary<string, object>> data))
			{
				return;
			}
			// Every row must have a non-null "guid" value, or the lookup throws. When no row
			// matches, Remove receives null and the collection is unchanged.
			data.Remove(data.FirstOrDefault(its => its["guid"].ToString() == guid));

		}
		/// <summary>
		/// Works only when DbGridList is bound to a DataTable that has the named column. Matching
		/// uses object.Equals, so the types must match as well: an int 5 does not match a long 5
		/// stored in the column. With selectAll false only the first match is selected; with true
		/// every match is, and no match sets an empty selection.
		/// </summary>
		public void SelectRow(string fieldName, object value, bool selectAll = false)
		{
			var source = this.DbGridList.ItemsSource as DataTable;
			if (source == null)
				return;

			if (!source.Columns.Contains(fieldName))
				return;

			if (!selectAll)
			{
				var row = source.Rows.Cast<DataRow>().FirstOrDefault(r => object.Equals(r[fieldName], value));
				if (row == null)
					return;

				// The row's position in the table is used as an index into a new DataView of the
				// table, which has no sort, so both positions match.
				DbGridList.SelectedItem = source.AsDataView()[source.Rows.IndexOf(row)];
				return;
			}

			var rows = source.Rows.Cast<DataRow>().Where(r => object.Equals(r[fieldName], value));

			DbGridList.SelectedItems = rows.Select(fv => source.AsDataView()[source.Rows.IndexOf(fv)]).ToList();
		}
		public async Task ReloadData()
		{
			await this.DbGridList.ReloadDatabase();
		}
		/// <summary>
		/// DbGridList is null until InitializeComponent has run, so changes made earlier are not
		/// forwarded to it.
		/// </summary>
		protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			if (propertyName == nameof(DbGridListViewModel))
			{
				if (this.DbGridList != null)
					this.DbGridList.DbGridListViewModel = this.DbGridListViewModel;
			}
			else if (propertyName == nameof(Connector))
			{
				if (this.DbGridList != null)
					this.DbGridList.Connector = this.Connector;
			}

			base.OnPropertyChanged(propertyName);
		}

		private void DbGridList_Loaded(object sender, RoutedEventArgs e)
		{
			OnGridLoaded(e);
		}

	}
}
