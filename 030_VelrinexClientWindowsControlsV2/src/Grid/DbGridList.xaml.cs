/*
 * Shows rows from a server table in a grid control and keeps a two-way link between the grid's
 * selection, a bindable SelectedItem and the host's events. ReloadDatabase builds the XAML parts
 * on first use, then loads a table through the data loader using the view model and the connector,
 * and hands its rows to the grid. Column auto-generation then sets each column's header, editor,
 * template and width from the loaded table's field descriptions and the view model's width map.
 * Selection flows from the grid into SelectedItemInside and then into SelectedItem through
 * UpdateSelectedItem, which the _isReloading flag mutes while data is being replaced. Changes to
 * the search text edit the view model's filter and trigger a fresh reload.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;

using Velrinex.Types;
using Velrinex.Database;

using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.ControlsV2.Grid.Helpers;
using Velrinex.Client.Windows.ControlsV2.Grid.ViewModel;
using Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;
using Velrinex.Client.Windows.Basics.Helpers;

using DevExpress.Data;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;

using ServerConnectorDataTable = Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable;

namespace Velrinex.Client.Windows.ControlsV2.Grid;

/// <summary>
///     Interaction logic for DbGridList.xaml
/// </summary>
public partial class DbGridList
{
    /// <summary>
    /// These constants are matched against generated field names, column field type names and
    /// resource keys of GridRoot during column generation.
    /// </summary>
    private const string CalculatedFieldTrimCharacters = "";
    private const string CheckEditTypeName = "";
    private const string WrappedTextTypeName = "";
    private const string UrlTemplateKey = "";
    private const string PasswordTemplateKey = "";

    /// <summary>
    /// Static, so one lock is shared by every DbGridList instance in the process.
    /// </summary>
    private static readonly object ReloadLock = new();

    /// <summary>Table data loaded by the last reload</summary>
    private ServerConnectorDataTable? InitialTableData { get; set; }

    #region Local Variable

    /// <summary>
    /// Only stored and returned by IsStaticGrid; no other member here reads it.
    /// </summary>
    private bool _benuIsStaticGrid;
    /// <summary>
    /// True only while ReloadDatabase swaps ItemsSource and refreshes the grid; UpdateSelectedItem
    /// ignores selection changes while it is set.
    /// </summary>
    private bool _isReloading;
    /// <summary>
    /// Set once InitializeComponent has run; the named XAML elements such as GridControl and
    /// TableView exist only after that, so the grid-touching methods check this flag first.
    /// </summary>
    private bool _isInitialized;

    #endregion

    #region Dependency Properties

    /// <summary>Dependency property of <see cref="DbGridListViewModel" /></summary>
    public static readonly DependencyProperty DbGridListViewModelProperty = DependencyProperty.Register(nameof(DbGridListViewModel), typeof(DbGridListViewModel), typeof(DbGridList), new PropertyMetadata(OnViewModelChanged));

    /// <summary>Dependency property of <see cref="ItemsSource" /></summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="Connector" /></summary>
    public static readonly DependencyProperty ConnectorProperty = DependencyProperty.Register(nameof(Connector), typeof(ServerConnector), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="SelectedItem" /></summary>
    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DbGridList), new PropertyMetadata(OnSelectedItemPropertyChanged));

    /// <summary>Dependency property of <see cref="SearchText" /></summary>
    public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(nameof(SearchText), typeof(string), typeof(DbGridList), new PropertyMetadata(OnSearchTextChanged));

    /// <summary>Dependency property of <see cref="AllowAutoFirstRowSelection" /></summary>
    public static readonly DependencyProperty AllowAutoFirstRowSelectionProperty = DependencyProperty.Register(nameof(AllowAutoFirstRowSelection), typeof(bool), typeof(DbGridList));

    /// <summary>
    /// Private mirror of SelectedItem; OnSelectedItemPropertyChanged writes SelectedItem into it
    /// and UpdateSelectedItem copies it back, so a selection can enter from either side.
    /// </summary>
    private static readonly DependencyProperty SelectedItemInsideProperty = DependencyProperty.Register(nameof(SelectedItemInside), typeof(object), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="AllowEditing" /></summary>
    public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(bool), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="FormatConditions" /></summary>
    public static readonly DependencyProperty FormatConditionsProperty = DependencyProperty.Register(nameof(FormatConditions), typeof(ObservableCollection<ConditionBase>), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="ShowSearchField" /></summary>
    public static readonly DependencyProperty ShowSearchFieldProperty = DependencyProperty.Register(nameof(ShowSearchField), typeof(bool), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="AutoDeselect" /></summary>
    public static readonly DependencyProperty AutoDeselectProperty = DependencyProperty.Register(nameof(AutoDeselect), typeof(bool), typeof(DbGridList));

    /// <summary>Dependency property of <see cref="TextWrap" /></summary>
    public static readonly DependencyProperty TextWrapProperty = DependencyProperty.Register(nameof(TextWrap), typeof(bool), typeof(DbGridList));

    /// <summary>
    /// A new view model starts a full reload, but only once a main window exists; a null view model
    /// leaves the current rows in place.
    /// </summary>
    private static async void OnViewModelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue == null)
        {
            return;
        }

        var grid = sender as DbGridList;
        if (grid == null)
        {
            return;
        }

        if (Application.Current.MainWindow != null)
        {
            await grid.ReloadDatabase();
        }
    }

    /// <summary>
    /// The early return stops a value equal to the old one from being pushed into
    /// SelectedItemInside again; a change from null always passes through.
    /// </summary>
    private static void OnSelectedItemPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue != null && e.OldValue.Equals(e.NewValue))
        {
            return;
        }

        var grid = sender as DbGridList;
        if (grid == null)
        {
            return;
        }

        grid.SelectedItemInside = grid.SelectedItem;
    }

    /// <summary>
    /// An unchanged search text is ignored, so no reload is started; any real change rebuilds the
    /// filter and reloads through SearchTextBoxChanged.
    /// </summary>
    private static async void OnSearchTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue != null && e.OldValue.Equals(e.NewValue))
        {
            return;
        }

        var grid = sender as DbGridList;
        if (grid == null)
        {
            return;
        }

        await grid.SearchTextBoxChanged(e.NewValue as string);
    }

    #endregion

    #region Events

    /// <summary>Occurs, when the value of a cell changes.</summary>
    /// <param name="e">Provides information about the cell in a <see cref="DevExpress.Xpf.Grid.GridControl" />where a value has been changed.</param>
    public event CellValueChangedEventHandler CellValueChanged;

    /// <summary>Occurs after the control's selected item is changed.</summary>
    /// <param name="e">Provides information about the selected item that has been changed.</param>
    public event SelectedItemChangedEventHandler SelectedItemChanged;

    /// <summary>Occurs, when the user clicks on an item</summary>
    /// <param name="e">Provides information about the selected item that has been changed.</param>
    public event SelectedItemChangedEventHandler ItemClick;

    /// <summary>Occurs after an editor is activated and before the user sees it.</summary>
    public event ShowingEditorEventHandler ShowingEditor;

    /// <summary>Event, after setting datasource.</summary>
    public event RoutedEventHandler GridLoaded;

    /// <summary>Fires SelectedItemChanged event</summary>
    /// <param name="e"></param>
    protected virtual void OnSelectedItemChanged(SelectedItemChangedEventArgs e)
    {
        // The delegate is copied into a local first, so a subscriber removed between the null
        // check and the call cannot cause a null invocation.
        var handler = SelectedItemChanged;
        if (handler == null)
        {
            return;
        }

        handler(this, e);
    }

    /// <summary>Fires CellValueChanged event</summary>
    /// <param name="e"></param>
    protected virtual void OnCellValueChanged(CellValueChangedEventArgs e)
    {
        var handler = CellValueChanged;
        if (handler == null)
        {
            return;
        }

        handler(this, e);
    }

    /// <summary>Fires ShowingEditor event</summary>
    /// <param name="e"></param>
    protected virtual void OnShowingEditor(ShowingEditorEventArgs e)
    {
        var handler = ShowingEditor;
        if (handler == null)
        {
            return;
        }

        handler(this, e);
    }

    #endregion

    #region Mouse and Key Events

    /// <summary>Processes the OnMouseDown event</summary>
    /// <param name="e"></param>
    private void TableView_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // The hit test runs on the element that first received the click, so only clicks that land
        // inside a data row raise ItemClick; headers and empty space do not.
        var dependency = (e.OriginalSource as DependencyObject);
        var view = sender as TableView;

        if (view != null)
        {
            TableViewHitInfo info = view.CalcHitInfo(dependency);
            if (info != null)
            {
                if (info.InRow)
                {
                    // ItemClick carries SelectedItem as it stands when this handler runs, with
                    // null as the old value.
                    ItemClick?.Invoke(this, new SelectedItemChangedEventArgs(GridControl, null, SelectedItem));
                    if (AutoDeselect)
                    {
                        // Clearing SelectedItem also clears SelectedItemInside through
                        // OnSelectedItemPropertyChanged, so with AutoDeselect a row acts like a
                        // button that leaves no selection behind.
                        SelectedItem = null;
                    }
                }
            }
        }
    }

    private void GridControl_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Called directly at the end of ReloadDatabase as well, so GridLoaded fires after every
        // completed reload.
        var eventHandler = GridLoaded;
        if (eventHandler == null)
        {
            return;
        }

        eventHandler(this, new RoutedEventArgs());
    }

    /// <summary>OnKeyDown!</summary>
    private void GridRoot_OnKeyDown(object sender, KeyEventArgs e)
    {
        // A key already handled by an inner element, such as an active cell editor, is left alone.
        if (e.Handled)
        {
            return;
        }

        // Control+E: toggle editing
        if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.E)
        {
            // The modifier test masks only Control, so Ctrl+Shift+E toggles too; marking the key
            // handled stops it from travelling further up the tree.
            AllowEditing = !AllowEditing;
            e.Handled = true;
        }
    }

    #endregion

    #region Eigenschaften

    /// <summary>
    ///     Property for Format Conditions
    /// </summary>
    public ObservableCollection<ConditionBase> FormatConditions
    {
        get
        {
            return (ObservableCollection<ConditionBase>)GetValue(FormatConditionsProperty);
        }

        private set
        {
            SetValue(FormatConditionsProperty, value);
        }
    }

    /// <summary>
    ///     Property for Text Wrapping
    /// </summary>
    public bool TextWrap
    {
        get
        {
            return (bool)GetValue(TextWrapProperty);
        }

        set
        {
            SetValue(TextWrapProperty, value);
        }
    }

    /// <summary>
    ///     Any editing done allowed?
    /// </summary>
    public bool AllowEditing
    {
        get
        {
            return (bool)GetValue(AllowEditingProperty);
        }

        set
        {
            SetValue(AllowEditingProperty, value);
        }
    }

    /// <summary>
    /// Determines wether the grid is oen created with fix coulmns
    /// </summary>
    public bool IsStaticGrid
    {
        set
        {
            _benuIsStaticGrid = value;
        }

        get
        {
            return _benuIsStaticGrid;
        }
    }

    /// <summary>
    /// Private accessor for SelectedItemInsideProperty, used only inside this class.
    /// </summary>
    private object SelectedItemInside
    {
        get
        {
            return GetValue(SelectedItemInsideProperty);
        }

        set
        {
            SetValue(SelectedItemInsideProperty, value);
        }
    }

    /// <summary>
    /// Gets or sets an enumerable collection of currently selected items in a TableView
    /// </summary>
    public IList SelectedItems
    {
        // Reads and writes go straight to the grid control, so this fails before the first
        // InitializeComponent call when GridControl is not yet assigned.
        get
        {
            return GridControl.SelectedItems;
        }
        set
        {
            GridControl.SelectedItems = value;
        }
    }

    /// <summary>
    /// Determines wether or not an auto choise is allowed
    /// </summary>
    public bool AllowAutoFirstRowSelection
    {
        get
        {
            return (bool)GetValue(AllowAutoFirstRowSelectionProperty);
        }

        set
        {
            SetValue(AllowAutoFirstRowSelectionProperty, value);
        }
    }

    /// <summary>
    /// Shows the search field above the list, whose text is <see cref="SearchText" />
    /// </summary>
    public bool ShowSearchField
    {
        get
        {
            return (bool)GetValue(ShowSearchFieldProperty);
        }

        set
        {
            SetValue(ShowSearchFieldProperty, value);
        }
    }

    /// <summary>
    /// Clears the selection after a row has been clicked
    /// </summary>
    public bool AutoDeselect
    {
        get
        {
            return (bool)GetValue(AutoDeselectProperty);
        }

        set
        {
            SetValue(AutoDeselectProperty, value);
        }
    }

    /// <summary>
    /// Search text for rapid filtering
    /// </summary>
    public string SearchText
    {
        get
        {
            return (string)GetValue(SearchTextProperty);
        }

        set
        {
            SetValue(SearchTextProperty, value);
        }
    }

    /// <summary>
    /// Items Source for filling the list
    /// </summary>
    public object ItemsSource
    {
        get
        {
            return GetValue(ItemsSourceProperty);
        }

        set
        {
            SetValue(ItemsSourceProperty, value);
        }
    }

    /// <summary>
    /// The corresponding Model that is plugged into this UserControl
    /// </summary>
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
    /// Server Connector
    /// </summary>
    public IServerConnector Connector
    {
        get
        {
            return (IServerConnector)GetValue(ConnectorProperty);
        }

        set
        {
            SetValue(ConnectorProperty, value);
        }
    }

    /// <summary>
    /// Selected item of this table
    /// </summary>
    public object SelectedItem
    {
        get
        {
            return GetValue(SelectedItemProperty);
        }

        set
        {
            SetValue(SelectedItemProperty, value);
        }
    }

    #endregion

    #region Methoden

    /// <summary>Refresh the Database</summary>
    public async Task ReloadDatabase()
    {
        // The XAML is loaded lazily on the first reload; setting GridRoot.DataContext to this lets
        // the markup bind to the control's own properties.
        if (!_isInitialized)
        {
            InitializeComponent();
            GridRoot.DataContext = this;
            _isInitialized = true;
        }

        // Without both a connector and a view model nothing is loaded, though the parts are still
        // built above.
        if (Connector == null || DbGridListViewModel == null)
        {
            return;
        }

        // With auto first-row selection the rows are set without raising _isReloading, so a
        // selection the grid makes while taking the new rows can reach SelectedItem through
        // UpdateSelectedItem.
        if (AllowAutoFirstRowSelection)
        {
            InitialTableData = await DataLoading.DataTableLoader.LoadDataTableAsync(DbGridListViewModel, Connector);
            ItemsSource = InitialTableData.Rows;
        }
        else
        {
            InitialTableData = await DataLoading.DataTableLoader.LoadDataTableAsync(DbGridListViewModel, Connector);
            // No await happens inside the lock, so _isReloading is true only for the synchronous
            // swap and RefreshData; any selection event the grid raises meanwhile is dropped by
            // UpdateSelectedItem.
            lock (ReloadLock)
            {
                _isReloading = true; // prevents propagating the selection while the data is replaced
                ItemsSource = InitialTableData.Rows;
                GridControl.RefreshData();
                _isReloading = false;
            }
        }

        // Raises GridLoaded once the new rows are in place, whichever branch ran.
        GridControl_OnLoaded(this, new RoutedEventArgs());
    }

    /// <summary>Expand all Groups in the grid</summary>
    public void ExpandAllGroups()
    {
        GridControl.ExpandAllGroups();
    }

    /// <summary>Expand a single group</summary>
    public void ExpandGroup(int rowHandle)
    {
        GridControl.ExpandGroupRow(rowHandle);
    }

    /// <summary>Set vorizontal scroll position onto the left</summary>
    public void SetVerticalScrollToLeft()
    {
        // Uses the first ScrollViewer found below the grid; if none exists yet, for example before
        // the template is applied, nothing happens.
        var scrollViewer = GridControl.FindVisualChildren<ScrollViewer>().FirstOrDefault();
        if (scrollViewer == null)
        {
            return;
        }

        scrollViewer.ScrollToLeftEnd();
    }

    /// <summary>Set order of a field</summary>
    public void SetFieldOrder(string fieldName, ColumnSortOrder order)
    {
        // Null or empty names and names with no matching column are ignored instead of letting the
        // column indexer fail.
        if (string.IsNullOrEmpty(fieldName))
        {
            return;
        }

        if (!GridControl.Columns.Any(c => c.FieldName == fieldName))
        {
            return;
        }

        GridControl.Columns[fieldName].SortOrder = order;
    }

    /// <summary>Set a group by on a column</summary>
    public void SetGroupBy(string fieldName, ColumnSortOrder order)
    {
        // Only an existing column is grouped; an unknown field name is ignored.
        if (GridControl.Columns.Any(c => c.FieldName == fieldName) == false)
        {
            return;
        }

        var col = GridControl.Columns[fieldName];
        GridControl.GroupBy(col, order);
    }

    /// <summary>Clear grouping</summary>
    public void ClearGrouping()
    {
        // Before initialization there is no grid, and so no grouping to clear.
        if (!_isInitialized)
        {
            return;
        }

        GridControl.ClearGrouping();
    }

    /// <summary>Clear ordering</summary>
    public void ClearOrderBys()
    {
        if (!_isInitialized)
        {
            return;
        }

        GridControl.ClearSorting();
    }

    /// <summary>Shows the rows again after groups and orders were set (LuaGrid.SetGroupByAndOrderBy)</summary>
    public void RefreshData()
    {
        // Safe to call before the first reload because it does nothing until the parts are built.
        if (!_isInitialized)
        {
            return;
        }

        GridControl.RefreshData();
    }

    /// <summary>
    /// A grid whose rows the caller gives (a script's static grid) is never reloaded from the
    /// database, so its parts are built now, as the first reload would build them.
    /// </summary>
    public void SetStaticGrid()
    {
        // Builds the same parts ReloadDatabase would on its first call, without loading any data.
        if (!_isInitialized)
        {
            InitializeComponent();
            GridRoot.DataContext = this;
            _isInitialized = true;
        }
    }

    /// <summary>Mirrors the format condition collection into the table view</summary>
    private void FormatConditions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Each added condition is converted and added once; one whose Guid already sits in the
        // view is skipped, so repeats never reach the grid.
        if (e.NewItems != null)
        {
            foreach (var condition in e.NewItems.Cast<ConditionBase>().Where(condition => TableView.FormatConditions.OfType<DevExpressFormatConditionWithGuid>().All(fc => fc.Guid != condition.Guid)))
            {
                TableView.FormatConditions.Add((FormatConditionBase)condition.ToGridFormatCondition());
            }
        }

        if (e.OldItems != null)
        {
            // Removed conditions are matched to grid conditions by Guid; SingleOrDefault requires
            // at most one match per Guid, and conditions with no match are skipped.
            foreach (var itemToDelete in e.OldItems.Cast<ConditionBase>().Select(condition => TableView.FormatConditions.OfType<DevExpressFormatConditionWithGuid>().SingleOrDefault(fc => fc.Guid == condition.Guid)).Where(itemToDelete => itemToDelete != null))
            {
                TableView.FormatConditions.Remove(itemToDelete);
            }
        }

        // A Reset carries no item lists, so every condition in the view is dropped.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            TableView.FormatConditions.Clear();
        }
    }

    #endregion

    #region EventHandler

    /// <summary>
    /// Colum Auto Generation
    /// </summary>
    private async void TableView_OnAutoGeneratingColumn(object sender, AutoGeneratingColumnEventArgs e)
    {
        // The trimmed name is the key used for the database field lookup and for ColumnsWidth.
        var fieldName = e.Column.FieldName.Trim(CalculatedFieldTrimCharacters.ToCharArray());
        if (DbGridListViewModel == null)
        {
            return;
        }

        // A column counts as a database field only when the view model names a database object, a
        // connector exists and the server confirms the field in that object; otherwise it is
        // styled by its .NET type below.
        var isDatabaseField = DbGridListViewModel.DatabaseObjectName != null && Connector != null;
        if (isDatabaseField)
        {
            isDatabaseField = await Connector.ExistsFieldInDatabaseObject(DbGridListViewModel.DatabaseObjectName, fieldName);
        }

        if (isDatabaseField)
        {
            // Single requires exactly one entry with this key in the last loaded table; the field
            // gives the header caption and the editor kind.
            var field = InitialTableData.Fields.Single(a => a.Key == fieldName).Value;
            e.Column.Header = InitialTableData.Fields.Single(a => a.Key == fieldName).Value.Caption;

            // Control types without a case keep the grid's default editor.
            switch (field.ControlType)
            {
                case eControlType.Text:
                    e.Column.EditSettings = new TextEditSettings
                    {
                        TextWrapping = TextWrap ? TextWrapping.Wrap : TextWrapping.NoWrap
                    };
                    break;

                case eControlType.URL:
                    e.Column.DisplayTemplate = GridRoot.Resources[UrlTemplateKey] as ControlTemplate;
                    break;

                case eControlType.Time:
                    e.Column.EditSettings = new DateEditSettings
                    {
                        DisplayFormat = "hh:mm"
                    };
                    break;

                // The mask width comes from the field length, falling back to two digits: a length
                // of 5 gives "D5", so 42 displays as 00042, while a length of 0 gives "D2", so 7
                // shows as 07.
                case eControlType.Number:
                    TextEditSettings set = new()
                    {
                        Mask = "D" + (field.Length > 0 ? field.Length : 2),
                        MaskUseAsDisplayFormat = true,
                        MaskIgnoreBlank = true
                    };
                    set.DisplayFormat = set.Mask;
                    e.Column.EditSettings = set;
                    break;

                case eControlType.Password:
                    e.Column.DisplayTemplate = GridRoot.Resources[PasswordTemplateKey] as ControlTemplate;
                    break;
            }
        }
        else
        {
            // Non-database columns get a check box or a wrapping text editor when their field
            // type's full name matches one of the constants; any other type keeps the default.
            var typeName = e.Column.FieldType.FullName;
            if (typeName == CheckEditTypeName)
            {
                e.Column.EditSettings = new CheckEditSettings();
            }
            else if (typeName == WrappedTextTypeName)
            {
                e.Column.EditSettings = new TextEditSettings
                {
                    TextWrapping = TextWrap ? TextWrapping.Wrap : TextWrapping.NoWrap
                };
            }
        }

        // Without a width map every generated column is kept at its default width.
        if (DbGridListViewModel.ColumnsWidth == null)
        {
            return;
        }

        // With a width map it also acts as a column list: a field that is missing or whose width
        // is within 0.01 of zero is cancelled and never shown; a width of 120 gives a 120-wide
        // column.
        if (!DbGridListViewModel.ColumnsWidth.ContainsKey(fieldName) || Math.Abs(DbGridListViewModel.ColumnsWidth[fieldName]) < 0.01)
        {
            e.Cancel = true;
            return;
        }

        e.Column.Width = DbGridListViewModel.ColumnsWidth[fieldName];
    }

    /// <summary>
    /// Applies the settings of calculated fields to the generated columns
    /// </summary>
    private void GridControl_OnAutoGeneratedColumns(object sender, RoutedEventArgs e)
    {
        // Runs after all columns exist and applies settings only to calculated fields listed in
        // the view model's dictionary.
        if (DbGridListViewModel.ColumnFormatConditionDictionaryForCalculatedFields == null)
        {
            return;
        }

        var grid = sender as GridControl;
        if (grid == null)
        {
            return;
        }

        // The lookup key is the field name trimmed the same way as in
        // TableView_OnAutoGeneratingColumn, so both handlers agree on which entry belongs to a
        // column.
        foreach (var column in grid.Columns.Where(c => DbGridListViewModel.ColumnFormatConditionDictionaryForCalculatedFields.ContainsKey(c.FieldName.Trim(CalculatedFieldTrimCharacters.ToCharArray()))))
        {
            var fieldKey = column.FieldName.Trim(CalculatedFieldTrimCharacters.ToCharArray());
            // The whole dictionary entry goes into the column's Tag, and its DisplayFormat is
            // copied onto the column's active editor settings.
            column.Tag = DbGridListViewModel.ColumnFormatConditionDictionaryForCalculatedFields[fieldKey];
            column.ActualEditSettings.DisplayFormat = DbGridListViewModel.ColumnFormatConditionDictionaryForCalculatedFields[fieldKey].DisplayFormat;
        }
    }

    private void GridControl_OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
    {
        // Dispatcher.Invoke runs UpdateSelectedItem synchronously on the UI thread before this
        // handler returns.
        Application.Current.Dispatcher.Invoke(new Action(UpdateSelectedItem));
    }

    /// <summary>
    /// Takes over the selection of the grid and fires SelectedItemChanged
    /// </summary>
    private void UpdateSelectedItem()
    {
        // An empty DataTable or an empty sequence of row dictionaries is treated as having no
        // selection to take over.
        var table = ItemsSource as DataTable;
        if (table != null && table.Rows.Count == 0)
        {
            return;
        }

        var rows = ItemsSource as IEnumerable<Dictionary<string, object>>;
        if (rows != null && !rows.Any())
        {
            return;
        }

        // Any other kind of ItemsSource, including null, is ignored.
        if (rows == null && table == null)
        {
            return;
        }

        // Set only inside ReloadDatabase's locked block; selection noise from replacing the rows
        // must not reach SelectedItem or its listeners.
        if (_isReloading)
        {
            return;
        }

        // Reference comparison: when the mirror already holds the same object, nothing is written
        // and no event fires.
        if (SelectedItem == SelectedItemInside)
        {
            return;
        }

        // Writing SelectedItem also runs OnSelectedItemPropertyChanged, which pushes the same
        // value back into SelectedItemInside; the equality check above then stops the loop.
        SelectedItem = SelectedItemInside;
        OnSelectedItemChanged(new SelectedItemChangedEventArgs(GridControl, null, SelectedItem));
    }

    private void TableView_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        OnCellValueChanged(e);
    }

    /// <summary>
    /// Cell Editors etc hack
    /// </summary>
    private void OnEditorShown(object sender, ShowingEditorEventArgs e)
    {
        // Passes the grid's editor event through unchanged, so host handlers can cancel or adjust
        // the editor.
        OnShowingEditor(e);
    }

    /// <summary>CellValidation table view</summary>
    private void TableView_OnCellValidation(object sender, GridCellValidationEventArgs e)
    {
        // Every cell value is accepted and the event is marked handled, so the grid never rejects
        // an edit through validation.
        e.IsValid = true;
        e.Handled = true;
    }

    /// <summary>
    /// Stockt gruit text suche in der db auf
    /// </summary>
    private async Task SearchTextBoxChanged(string searchText)
    {
        if (DbGridListViewModel == null)
        {
            return;
        }

        // The filter is kept to at most one SearchTextFilterComparison: Single expects exactly one
        // once any exists, and a new one is added only when none is present.
        if (DbGridListViewModel.Filter.Comparisons.OfType<SearchTextFilterComparison>().Any())
        {
            if (string.IsNullOrEmpty(searchText))
            {
                // An empty or null text removes the search comparison, so the next reload returns
                // to the unfiltered rows.
                DbGridListViewModel.Filter.Comparisons.Remove(DbGridListViewModel.Filter.Comparisons.OfType<SearchTextFilterComparison>().Single());
            }
            else
            {
                DbGridListViewModel.Filter.Comparisons.OfType<SearchTextFilterComparison>().Single().ComparisonValue = searchText;
            }
        }
        else if (!string.IsNullOrEmpty(searchText))
        {
            // The new comparison is built with the view model's database object name and the
            // connector, alongside the search text.
            DbGridListViewModel.Filter.Comparisons.Add(new SearchTextFilterComparison(searchText, DbGridListViewModel.DatabaseObjectName, Connector));
        }

        // The filter lives on the view model, so the rows only change after this reload; it runs
        // even when the filter was left untouched, for example when the text becomes empty while
        // no comparison exists.
        await ReloadDatabase();
    }

    #endregion
}
