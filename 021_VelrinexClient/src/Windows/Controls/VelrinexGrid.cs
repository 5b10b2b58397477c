using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private bool ignoreSaveColumnState = false;
        private List<FilterVariableWrapper> filterVariables = new List<FilterVariableWrapper>();
        /// <summary>
        /// This flag is static, so a clipboard copy request is shared by all grids rather than held
        /// per instance.
        /// </summary>
        private static bool clipboardCopyRequested = false;
        private EventBindingRegister eventBindings = new EventBindingRegister();
        /// <summary>
        /// This property is private, so Desktop can only be set through the CLR property. Its
        /// default is null until the hosting desktop assigns it.
        /// </summary>
        private static readonly DependencyProperty DesktopProperty = DependencyProperty.Register(nameof(Desktop), typeof(VelrinexDesktop), typeof(VelrinexGrid),
                    new UIPropertyMetadata(null));
        /// <summary>
        /// Static list, so the notifiers are shared across every grid instance and are not owned by
        /// a single one.
        /// </summary>
        private static List<PropertyChangeNotifier> propertyNotifiers = new List<PropertyChangeNotifier>();
        /// <summary>
        /// Binds two-way by default, so the selected record GUID flows back to whatever the
        /// property is bound to.
        /// </summary>
        public static readonly DependencyProperty SelectedDatabaseObjectGuidProperty = DependencyProperty.Register(nameof(SelectedDatabaseObjectGuid), typeof(string), typeof(VelrinexGrid),
                    new FrameworkPropertyMetadata(default(string), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        private static readonly DependencyProperty CurrentSettingsProperty;
        /// <summary>
        /// Binds two-way by default. Every change of value triggers a refresh through
        /// MasterGuidChanged.
        /// </summary>
        public static readonly DependencyProperty MasterGuidProperty = DependencyProperty.Register(nameof(MasterGuid), typeof(string), typeof(VelrinexGrid), 
                    new FrameworkPropertyMetadata(default(string), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MasterGuidChanged));
        /// <summary>
        /// Changing the master grid resets MasterGuid through MasterGridChanged.
        /// </summary>
        public static readonly DependencyProperty MasterGridProperty = DependencyProperty.Register(nameof(MasterGrid), typeof(VelrinexGrid), typeof(VelrinexGrid),
                    new FrameworkPropertyMetadata(default(VelrinexGrid), MasterGridChanged));
        /// <summary>
        /// Each new value is pushed straight into the grid control as its ItemsSource.
        /// </summary>
        public static readonly DependencyProperty DetailItemSourceProperty;
        #region Lokal
        /// <summary>
        /// Reloads the filter list when the bound filter property changes, through
        /// GridListFilterChanged; errors are reported through ShowException rather than thrown from
        /// this async void handler.
        /// </summary>
        private async static void GridListFilterChangedEh(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VelrinexGrid grid = d as VelrinexGrid;
            // The heartbeat counter is shared across all grids because it is static. Every
            // increment must be matched by the decrement in finally.
            SuppressHeartbeat++;
            try
            {
                await grid.GridListFilterChanged();
            }
            catch (Exception exception)
            {
                ClientMethods.ShowException(typeof(VelrinexGrid), exception);
            }
            finally
            {
                SuppressHeartbeat--;
            }
        }
        #endregion
        #region SelectedDatabaseObjectGuid
        private static readonly object syncRoot = new object();
        #endregion
        #region IDesktop
        /// <summary>
        /// Der Desktop auf dem das UserControl eingebettet ist.
        /// </summary>
        public VelrinexDesktop Desktop
        {
            get { return (VelrinexDesktop)GetValue(DesktopProperty); }
            set { SetValue(DesktopProperty, value); }
        }
        #endregion

        #region MasterGuid
        /// <summary>
        /// Runs when MasterGuid changes and reloads this detail grid for the new master record. The
        /// handler is async void, so any exception must be caught here and passed to
        /// ParseException, or it would escape to the dispatcher.
        /// </summary>
        private async static void MasterGuidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // The heartbeat is suppressed for the whole reload. The finally block gives the
                // count back even when RefreshAsync throws, so increments and decrements always
                // stay balanced.
                SuppressHeartbeat++;
                VelrinexGrid grid = d as VelrinexGrid;
                await grid.RefreshAsync(true);
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(typeof(VelrinexGrid), ex);
            }
            finally
            {
                SuppressHeartbeat--;
            }
        }
        #endregion
        #region MasterGrid
        /// <summary>
        /// Setzt die Eigenschaft <see cref="MasterGrid"/> auf den neuen Wert.
        /// </summary>
        /// <param name="d">Das UserControl an welches dises Event gebunden ist.</param>
        /// <param name="e">Zusätzliche Informationen über das Event.</param>
        private async static void MasterGridChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // There is no try/finally here, unlike the sibling handlers. The decrement only runs
            // if the assignment does not throw.
            SuppressHeartbeat++;
            VelrinexGrid grid = d as VelrinexGrid;
            // A new master grid invalidates the old master key. Setting "-1" goes through
            // MasterGuidChanged, which starts a refresh, unless the value was already "-1" and no
            // change is raised.
            grid.MasterGuid = "-1";
            SuppressHeartbeat--;
        }
        #endregion
        #region DetailItemSource
        /// <summary>
        /// Setzt die Eigenschaft <see cref="DetailItemSource"/> auf den neuen Wert.
        /// </summary>
        /// <param name="d">Das UserControl an welches dises Event gebunden ist.</param>
        /// <param name="e">Zusätzliche Informationen über das Event.</param>
        private async static void DetailItemSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                SuppressHeartbeat++;
                VelrinexGrid grid = d as VelrinexGrid;
                // ItemsSource is cleared first so the grid control drops its current binding.
                // Assigning the same collection instance again would otherwise not be seen as a
                // change.
                grid.gridDataControl1.ItemsSource = null;
                grid.gridDataControl1.ItemsSource = e.NewValue;
                grid.DataSourceChanged?.Invoke(grid, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(typeof(VelrinexGrid), ex);
            }
            finally
            {
                SuppressHeartbeat--;
            }
        }
        #endregion
        #region defines
        private readonly RTFToTextConverter rtfConverter = new RTFToTextConverter();
        private readonly bool isReadOnly;
        private readonly string defaultFilterName;
        private readonly VelrinexGrid.CustomizationSettings stateContainer;
        #endregion
        #region properties
        private Velrinex.Database.cAggregateFields aggregateFields = null;
        public Dictionary<string, object> _Attributes = new Dictionary<string, object>();
        private bool isLoadingData;
        private bool isRefreshing;
        private DynamicQueryParameters queryParameters;
        private bool autoColumnStatePasteSetting;
        private bool isSorting;
        private cFilter _filter;
        public string _FulltextSearchType;
        private GridType currentGridType;
        private bool isGroupedView;
        public bool _IsFullTextFilter;
        private object selectedRecord = new object();
        private cFilter quickFilter;
        private string loadedFilterText;
        private Dictionary<string, object> detailSettings;
        private bool isFirstLoad;
        private bool isDataBound;
        private ServerConnectorDataTable dataTable;
        private bool documentGridFlag;
        private bool isDirty;
        private bool isDragActive;
        private bool isInitializing;
        private bool isSaving;
        private bool dontDeleteFilterText;
        private bool isSelectionChanged;
        private ServerConnectorDataTable secondaryDataTable;
        private CGridColumnDefinitions columnDefinitions;
        private bool hasLoaded;
        private bool isFilterOpen;
        /// <summary>Set by the filtered settings load: clear the filter when no saved filter is selected.</summary>
        private bool clearFilterIfNoFilterIsSelected;
        internal int pageIndex;
        public cFilter LastQuickFilter;
        private Guid designGuid;
        private ListBox filterListBox;
        public string OriginalFiltertext;
        public string SelectedFilterName;
        public string SelectedDesignName;
        private string pendingFilterName;
        private bool dragArmed;
        private Point dragStartPoint = new Point(0, 0);
        internal bool isDragging;
        private DispatcherTimer gridLoadedTimer;
        private DispatcherTimer refreshTimer;
        private List<FormatConditionBase> formatConditions;
        private int pendingRefreshCount;
        private int visibleRowCount;
        private string currentSettingsText;
        public string CurrentlySavingGuid;
        public bool DvRefreshingAfterSave;
        /// <summary>
        /// Minimale Höhe, die das Data-Grid haben muss, werd es auch angezeigt werden soll
        /// </summary>
        public const int GridDataControlMinHeight = 250;
        private IFocusableElement focusedElement = null;
        private IFocusableElement previousFocusableElement = null;
        private string nextRefreshGuid = null;
        /// <summary>
        /// A GUID to select after the next refresh. It is only stored here and read elsewhere.
        /// </summary>
        public string SelectedGuidOnNextRefresh
        {
            get { return nextRefreshGuid; }
            set { nextRefreshGuid = value; }
        }
        /// <summary>
        /// The grid types this control treats as supported; only Complex and Report are listed.
        /// </summary>
        private readonly IReadOnlyCollection<GridType> supportedGridTypes = new List<GridType>() { GridType.Complex, GridType.Report };
        private bool isColumnsLoaded = false;
        private bool isSettingsLoaded;
        private JsonElement settingsJsonElement;
        public IList<DesktopExtensionModel> CurrentExtensionModels;
        private bool isAddNewMode = false;
        private bool isLoadingFilters;
        private bool isGridReady;
        private bool isStartDesktopMenu;
        private VelrinexSelectionbox filterSelectionBox;
        private VelrinexSelectionbox designSelectionBox;
        private VelrinexComboBox comboBox;
        private ReportViewModel reportViewModel;
        private VelrinexGrid.VelrinexGridColumns columns;
        private string parentGuid;
        private string detailFilterName;
        private cFilter defaultFilter;
        private cChildDatabaseObject childObject;
        private bool isEmbedded;
        private string droppedElementOnGuid;
        private object selectRowTag;
        private bool isQuickfilter;
        private bool canDoQuickfilter;
        private cFilter filterOverride;
        private ServerConnectorDataTable connectorDataTable;
        private bool isFilterApplied;
        private string activeSettingName;
        private IActiveSetting activeSetting;
        private string biObjectName;
        private string reportObjectName;
        private ServerConnectorDataTable detailDataTable;
        private bool isDetailLoaded;
        private ServerConnectorDataTable itemSourceTable;
        private bool isItemSourceLoaded;
        private bool isGroupExpanded;
        public bool disposed;
        private RoutedEventHandler gotFocusHandler;
        private RoutedEventHandler lostFocusHandler;
        private GridDoubleClickEventHandler doubleClickHandler;
        private GridClickEventHandler clickHandler;
        private AfterRefreshGrid afterRefreshHandler;
        private GridSetConnectorDataTableHandler setConnectorDataTableHandler;
        private ShowDetailRecordEventHandler showDetailRecordHandler;
        private NewDetailRecordEventHandler newDetailRecordHandler;
        private AfterSelectRowEventHandler afterSelectRowHandler;
        private EventHandler closeMeHandler;
        private EventHandler afterDeleteRowsHandler;
        private EventHandler selectionChangedHandler;
        private EventHandler afterSetColumnsHandler;
        private EventHandler breakOutTopHandler;
        private AfterRefreshEventHandler afterRefreshEventHandler;
        private EventHandler closedHandler;
        private Brush backgroundBrush;
        private string activeRow;
        /// <summary>
        /// This lock is static, so a single lock object is shared by every grid instance.
        /// </summary>
        public static object _gridColumnDefinitionsLock = new object();
        private bool isSearchEnabled;
        private bool columnsChanged;
        private EventHandler<EventArgs> contentChangedHandler;
        private GridHierarchyType hierarchyType;
        private List<string> ExpandedMasterKeys;
        private bool filterTextUsedInVariable;
        private bool isHierarchyLoaded;
        private List<DashboardVariableWithValueViewModel> dashboardVariables;
        private cChildDatabaseObject childDetailObject;
        private DataSet dataSet;
        private ServerConnectorDataTable recordTable;
        private string recordKey;
        private bool isRecordSaved;
        private bool isRecordLocked;
        private string selectedRecordKey;
        private VelrinexGrid activeDetailGrid;
        private List<VelrinexGrid> childGrids;
        private string lastFilterKey;
        private Dictionary<string, ServerConnectorDataTable> dataTables;
        private bool isLayoutRestored;
        private bool ignoreChangeIsDirty;
        private bool isSettingsSaved;
        private List<string> columnOrder;
        public bool IsKeyboardFocused
        {
            get
            {
                // Returns true when the grid control itself or any element inside it, such as an
                // in-place cell editor, holds keyboard focus.
                if (!gridDataControl1.IsKeyboardFocused)
                    return gridDataControl1.IsKeyboardFocusWithin;
                return true;
            }
        }
        /// <summary>
        /// In der Datenbank gespeicherte Spalten- und Gruppen-Einstellungen für dieses Grid
        /// </summary>
        public string CurrentSettings
        {
            get
            {
                // Never returns null. An unset value yields an empty string, so callers and the
                // JSON wrapper always get a string.
                return currentSettingsText ?? String.Empty;
            }
            set
            {
                // Assigning the same text is a no-op. Otherwise the cached JSON is dropped, and
                // the save-suppression and dirty-suppression flags are reset for the new settings.
                if (value == currentSettingsText)
                    return;
                ignoreSaveColumnState = false;
                currentSettingsText = value;
                // Clears the cached parse so that CurrentSettingsJson rebuilds from the new text
                // on its next read.
                settingsJsonElement = null;
                ignoreChangeIsDirty = false;
            }
        }
        public JsonElement CurrentSettingsJson
        {
            get
            {
                // Parsed lazily and cached until CurrentSettings changes. Repeated reads then
                // reuse one JsonElement instead of parsing the text again.
                if (settingsJsonElement == null)
                {
                    settingsJsonElement = new JsonElement(CurrentSettings);
                }
                return settingsJsonElement;
            }
        }
        /// <summary>
        /// Datensätze je Seite (=Bildschirm) bei Mausrad-Bewegung
        /// </summary>
        private Int32 GetPageSize()
        {
            // Detail grids load 50 rows per page. When ShowAllForDetailGrid is set, the very large
            // page size effectively loads every row in one page. All other grids use 150.
            if (ShowAllForDetailGrid)
                return 999999999;
            else if (GridType == GridType.Detail)
                return 50;
            return 150;
        }
        public ServerConnectorDataTable FromRecord { get; set; }
        /// <summary>
        /// Legt fest, ob der Detail-Bereich zugekappt oder wieder angezeigt wird.
        /// </summary>
        public bool AddNewMode
        {
            get
            {
                return isAddNewMode;
            }
            set
            {
                isAddNewMode = value;
            }
        }
        public bool ShowAllForDetailGrid { get; private set; }
        /// <summary>
        /// Sets the flag locally. Only when it turns on and putValueToDictionary is true is it also
        /// recorded in the desktop's detail view under the grid's Title.
        /// </summary>
        public void SetShowAllForDetailGrid(bool value, bool putValueToDictionary = true)
        {
            ShowAllForDetailGrid = value;
            if (value && putValueToDictionary)
            {
                VelrinexDesktop desktop = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<VelrinexDesktop>(this);
                // If the grid is not hosted in a VelrinexDesktop, or that desktop has no detail
                // view, only the local flag is set and nothing is recorded.
                if (desktop == null)
                {
                    return;
                }
                VelrinexDetailViewEx activeDetailView = desktop.ActiveDetailViewEx;
                if (activeDetailView == null)
                {
                    return;
                }
                activeDetailView.SetChildGridShowAllRecords(Title);
            }
        }
        public bool FirstDetailGrid { get; set; }
        /// <summary>
        /// Letzte Design-GUID, die in diesem Grid angezeigt wurde (um beim Speichern zu prüfen, ob eine gespeicherte DesignGUID gelöscht wurde)
        /// </summary>
        public string LastDesignGUID { get; set; }
        /// <summary>
        /// Wird für die Ablage von Filtern verwendet (wie z.B. dem ChildFilter oder den EmailConrolling-Filtern)
        /// </summary>
        public cFilter StoreFilter { get; set; }
        #endregion
        #region Layout
        internal Grid GridMainNew;
        internal HideableGridSplitter SettingsGridSplitter;
        internal Grid grdSettings;
        internal Button ButtonClose;
        internal ContentControl CcSettingsBar;
        internal RowDefinition rdFilter;
        internal Grid GridFulltextFilter;
        internal Border BorderFulltextFilter;
        internal TextBox TextBoxFulltextFilter;
        internal Label LabelFulltextHint;
        internal Button ButtonFulltextClose;
        internal Grid GridDataGridAll;
        internal Grid GridEMailFolders;
        internal Grid GridDataGrid;
        internal RowDefinition rdInfo;
        internal RowDefinition rdGridInfo;
        internal Grid GridInfo;
        internal TextBlock LabelInfo;
        internal Grid GridOverGrid;
        internal GridControl gridDataControl1;
        internal ContentDetailDescriptor DetailDescriptor;
        internal MyTableView myTableView;
        internal Grid GrdGridInfo;
        internal TextBlock TextBlockGridInfo;
        internal ContentControl ItemDescription;
        #endregion
        /// <summary>
        /// Shared by all grids: whether a refresh asks for the multithreaded load (see Refresh).
        /// </summary>
        public static bool bMultithreadedGridRefresh;
        #region Open parameters
        // What ShowObject/ShowObjectAsync were called with; the object's rows are loaded from them.
        private IServerConnector connector;
        private string objectName;
        private cFieldNames fieldNames;
        private cFilter filter;
        private string filterText;
        private bool bOpen;
        private UIElement element;
        private bool disableGridListFilterCall;
        private Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel selectedDesign;
        private Dictionary<string, object> variables;
        private VelrinexBIObject biObject;
        #endregion
        #region Members the pieces call that stood nowhere (written from their callers)
        /// <summary>The cell focused before the rows were loaded again; a table load clears it.</summary>
        private GridCell compressedDataLastFocusedCell;

        /// <summary>Set by a table load: the shown columns are to be worked out again.</summary>
        private bool updateDisplayedColumns;

        /// <summary>
        /// The layout the desktop read from the list's design setting; empty when there is none, and
        /// then the table load generates the columns.
        /// </summary>
        public string SavedLayout { get; set; } = string.Empty;

        /// <summary>
        /// Releases a panel of the view on dispose: its children are removed and the field that
        /// held it is cleared.
        /// </summary>
        private static void ReleaseControl<T>(ref T control) where T : Panel
        {
            if (control != null)
                control.Children.Clear();
            control = null;
        }

        /// <summary>
        /// The child object relation a master-detail grid shows its masters through; null until
        /// set (SetMasterRecord).
        /// </summary>
        public cChildDatabaseObject MasterRecord { get; private set; }

        private void SetMasterRecord(cChildDatabaseObject masterRecord)
        {
            MasterRecord = masterRecord;
        }

        /// <summary>
        /// The number of rows of what RowCount reads them from: a table, a row collection or any
        /// collection; 0 for nothing.
        /// </summary>
        private static int GetRowCount(object rows)
        {
            if (rows is IDataTable table)
                return table.Rows?.Count ?? 0;
            if (rows is ICollection<IDataRow> dataRows)
                return dataRows.Count;
            if (rows is System.Collections.ICollection collection)
                return collection.Count;
            return 0;
        }

        /// <summary>
        /// Set when the load found more rows than one page (UpdatePageButtons); the info line then
        /// says that only the first page is shown.
        /// </summary>
        public bool HasNextPage { get; private set; }

        /// <summary>The list shown under this one for the focused record (refreshed with it).</summary>
        public VelrinexGrid DetailGrid { get; set; }

        /// <summary>The text of the grid's search, null when none.</summary>
        public string SearchText { get; set; }

        /// <summary>How the typed filter text is put into the filter; {0} stands for the text.</summary>
        public string FilterTextFormat { get; set; } = "{0}";

        /// <summary>Whether the list is being filtered from its filter list right now.</summary>
        public bool IsFilteringList { get; set; }

        /// <summary>The filter the list was first opened with; put back when the table has none.</summary>
        public cFilter OriginalFilter { get; set; }

        /// <summary>The filter the list applies now.</summary>
        public cFilter CurrentFilter { get; set; }

        /// <summary>The name of the report (design) the list shows; also the name of its export file.</summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Whether the grid's rows are kept from an earlier load: LoadData then asks the server for
        /// no last-change time and, unless forced, keeps the rows it has.
        /// </summary>
        public bool IsCached { get; set; }

        /// <summary>Whether a search runs in the grid; LoadData then does not restore the layout it saved before the reload.</summary>
        private bool isSearching;

        /// <summary>Whether a detail grid reads its rows from a fixed start instead of paging after the rows it has.</summary>
        public bool HasFixedOffset { get; set; }

        /// <summary>Whether the grid shows its first page (no page chosen yet or the first one).</summary>
        private bool IsFirstPage => pageIndex <= 0;

        /// <summary>The number of rows the grid's connector table holds.</summary>
        private int LoadedRowCount => ConnectorDataTable?.RowCount ?? 0;

        /// <summary>Whether the shown rows were changed since the last load.</summary>
        private bool isModified;

        private void SetModified(bool value)
        {
            isModified = value;
        }

        /// <summary>
        /// Moves the focused row by rows visible rows (negative: up), stopping at the first and last
        /// row. With extendSelection the rows passed over join the selection; otherwise only the
        /// new focused row is selected.
        /// </summary>
        private void MoveSelectionBy(int rows, bool extendSelection)
        {
            int count = gridDataControl1.VisibleRowCount;
            if (count == 0)
                return;
            int from = gridDataControl1.GetRowVisibleIndexByHandle(gridDataControl1.View.FocusedRowHandle);
            int to = Math.Max(0, Math.Min(count - 1, from + rows));
            if (!extendSelection)
                gridDataControl1.SelectedItems.Clear();
            int step = to >= from ? 1 : -1;
            for (int index = extendSelection ? from : to; ; index += step)
            {
                gridDataControl1.SelectItem(gridDataControl1.GetRowHandleByVisibleIndex(index));
                if (index == to)
                    break;
            }
            gridDataControl1.View.FocusedRowHandle = gridDataControl1.GetRowHandleByVisibleIndex(to);
        }

        /// <summary>The light yellow the constructor sets for highlighting.</summary>
        private Brush highlightBrush;

        /// <summary>The list's JSON definition; SetGridProperties reads the summary look, type and columns from it.</summary>
        public string Json { get; set; } = string.Empty;

        /// <summary>The look of the total summary row, as the list's JSON definition sets it (SetGridProperties).</summary>
        public FontFamily TotalSummaryFontFamily { get; set; }
        public double TotalSummaryFontSize { get; set; }
        public FontWeight TotalSummaryFontWeight { get; set; }
        public FontStyle TotalSummaryFontStyle { get; set; }
        public Brush TotalSummaryBackGround { get; set; }
        public Brush FooterTotalSummaryBackGround { get; set; }

        /// <summary>Set by the selection filter when a column's distinct values include a null.</summary>
        private bool isFieldWithValueNull;

        /// <summary>
        /// What SetFieldNames found: whether the server's field names differ from the ones passed
        /// in, and then the new names.
        /// </summary>
        private (bool Append, cFieldNames FieldNames) appendAdditionalData;

        /// <summary>The ID field the last row filter test found (empty when none).</summary>
        private string LastFoundIDField = string.Empty;

        /// <summary>A bound of the selection filter read as a number in the user's culture; defaultValue when it is none.</summary>
        private static double GetDoubleValue(string text, double defaultValue)
        {
            return double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out double value) ? value : defaultValue;
        }

        /// <summary>A bound of the selection filter read as a whole number; defaultValue when it is none.</summary>
        private static long GetLongValue(string text, long defaultValue)
        {
            return long.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out long value) ? value : defaultValue;
        }

        /// <summary>A bound of the selection filter read as a time span; defaultTicks when it is none.</summary>
        private static TimeSpan GetTimeSpanValue(string text, long defaultTicks)
        {
            return TimeSpan.TryParse(text, System.Globalization.CultureInfo.CurrentCulture, out TimeSpan value) ? value : TimeSpan.FromTicks(defaultTicks);
        }

        /// <summary>
        /// A record GUID that GetGuidFromActiveRecord gives before the grid's focused row; a call
        /// with resetActiveRow consumes it.
        /// </summary>
        public string ActiveRecordGuid { get; set; }

        /// <summary>Whether the small-device layout is on (see SetSmallDeviceModeAsync).</summary>
        private bool _isSmallDevice;

        /// <summary>
        /// The list's title as its detail view names it; the detail view records a child list's
        /// show-all state under it.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Count of the reloads running from a dependency-property change (filter list, master
        /// GUID), shared by all grids; each increment is matched by a decrement in finally.
        /// </summary>
        private static int SuppressHeartbeat;

        /// <summary>Set once InitializeComponent has built the view, so a second call builds nothing.</summary>
        private bool isInitialized;

        /// <summary>Category of the grid's log entries.</summary>
        private const string LogCategory = nameof(VelrinexGrid);
        private const string LoadStartMessage = "Loading the list of {0}";
        private const string LoadEndMessage = "The list of {0} is loaded";
        private const string DesignLogPrefix = "Loading the design ";
        private const string DesignLogMiddle = " into the list ";
        private const string DesignLogSuffix = "";
        private const string ExtensionLogPrefix = "Running the extension of the list ";
        private const string TableLogPrefix = "Loading the records of the list ";
        private const string TableLogSuffix = "";
        private const string FilterErrorText = "The dashboard filter could not be read: ";
        private const string LoadDataMethodName = "LoadGridDataAsync";
        private const string LoadDataStartLogText = "Loading the grid data of the design ";
        private const string LoadDataEndLogText = "The grid data is loaded for the design ";
        private const string LogTextSuffix = "";

        /// <summary>
        /// Whether the grid shows its records as a tree (a TreeListView with key and parent fields);
        /// a BI load sets it false, the desktop reads it.
        /// </summary>
        public bool IsHierarchical { get; set; }

        /// <summary>The filter text the grid was opened with (see ShowObject) or given later.</summary>
        public string FilterText
        {
            get => filterText;
            set => filterText = value;
        }

        /// <summary>The plural caption of the listed object, set by LoadData for a normal grid.</summary>
        public string ObjectCaption { get; set; }

        /// <summary>The singular caption of the listed object, set by LoadData.</summary>
        public string ObjectDescription { get; set; }

        /// <summary>The layout text last handed to the server by SaveSetting/SaveSelectionGridSetting.</summary>
        public string LastSavedLayout { get; private set; }

        /// <summary>
        /// The grid control's layout as text (UTF-8), the form SaveSetting stores as the object's
        /// design setting and the settings load gives back to RestoreLayoutFromStream.
        /// </summary>
        private string GetLayoutXml()
        {
            using (var stream = new System.IO.MemoryStream())
            {
                gridDataControl1.SaveLayoutToStream(stream);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Saves the current layout as the object's design setting (SaveSetting starts the save on
        /// the server).
        /// </summary>
        private Task SaveLayoutAsync()
        {
            SaveSetting();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the desktop's loading indicator in the tab for the time of a load: shown when
        /// created, collapsed when disposed. Without a desktop it does nothing.
        /// </summary>
        internal sealed class TabLoadingIndicator : IDisposable
        {
            private readonly VelrinexDesktop desktop;

            public TabLoadingIndicator(VelrinexDesktop desktop)
            {
                this.desktop = desktop;
                this.desktop?.ShowLoadingInTab();
            }

            public void Dispose()
            {
                this.desktop?.CollapseLoadingInTab();
            }
        }

        /// <summary>
        /// Holds the grid control's data updates back until the returned scope is disposed
        /// (BeginDataUpdate now, EndDataUpdate on dispose).
        /// </summary>
        private IDisposable SuspendUpdates()
        {
            gridDataControl1.BeginDataUpdate();
            return new DataUpdateScope(gridDataControl1);
        }

        private sealed class DataUpdateScope : IDisposable
        {
            private readonly GridControl grid;

            public DataUpdateScope(GridControl grid)
            {
                this.grid = grid;
            }

            public void Dispose()
            {
                grid.EndDataUpdate();
            }
        }

        /// <summary>The wait cursor over the whole application while the grid loads.</summary>
        private static class BusyCursor
        {
            public static void Set(bool busy)
            {
                System.Windows.Input.Mouse.OverrideCursor = busy ? System.Windows.Input.Cursors.Wait : null;
            }
        }

        /// <summary>
        /// A GUID to select after the next LoadData; LoadData takes it once instead of its own
        /// argument and clears it.
        /// </summary>
        public string PendingSelectedGuid { get; set; }

        /// <summary>
        /// Loads the grid's records again with the given filter: the filter is kept as the grid's
        /// filter and the records are read through LoadTableData.
        /// </summary>
        public Task ApplyFilterAsync(cFilter filter)
        {
            return ApplyFilterAsync(filter, null, false, false);
        }

        /// <summary>
        /// Loads the grid's records again with the given filter and quick-search text (the text,
        /// when given, is sent as a fulltext filter, see LoadTableData); the columns are rebuilt
        /// when setColumns is true. appendRows keeps the rows already shown (GridLoadContext.Append).
        /// </summary>
        public async Task ApplyFilterAsync(cFilter filter, string filterText, bool setColumns, bool appendRows)
        {
            _filter = filter;
            var context = new GridLoadContext(this);
            context.Filter = filter;
            context.FilterText = filterText;
            context.Append = appendRows;
            await LoadTableData(context, setColumns);
        }

        /// <summary>
        /// Counts the user's interactions with the grid since the last reset; a double click on a
        /// row and a click on the info label reset it to -1.
        /// </summary>
        public int GridInteractionCounter { get; set; }

        /// <summary>
        /// Runs when GridListFilter changes (GridListFilterChangedEh): the grid's records are read
        /// again with the new filter, the columns stay as they are.
        /// </summary>
        private Task GridListFilterChanged()
        {
            return ApplyFilterAsync(GridListFilter);
        }

        /// <summary>While true, moving the mouse over the grid starts no row drag (OnGridMouseMove).</summary>
        public bool IsDragSuppressed { get; set; }

        /// <summary>Whether a row of the grid may be dragged out of it (OnGridMouseMove).</summary>
        public bool AllowRowDrag { get; set; }

        /// <summary>
        /// The key of the row under rowHandle that a row drag carries: the record's GUID, as
        /// GetGuidFromActiveRecord reads it for the focused row.
        /// </summary>
        private object GetRowPK(int rowHandle)
        {
            return gridDataControl1.GetCellValue(rowHandle, "GUID");
        }

        /// <summary>
        /// The extension script of the list (a desktop extension run for the listed object);
        /// empty when the list has none. LoadData runs the extension load when it is set.
        /// </summary>
        public string ExtensionScript { get; set; } = string.Empty;

        /// <summary>Whether the listed object's extension is run by the desktop before the load (LoadData).</summary>
        public bool HasExtension { get; set; }

        /// <summary>
        /// Whether the grid shows a record that is not saved yet (a detail grid of a new record
        /// loads without the row limit, see LoadData).
        /// </summary>
        public bool IsNewRecord { get; set; }

        /// <summary>
        /// Whether the quick filter of a load is kept for the next load of the list (LoadData keeps
        /// its allowed comparisons in LastQuickFilter).
        /// </summary>
        public bool KeepQuickFilter { get; set; }

        /// <summary>
        /// The database object the list shows; a DatabaseTree gives its filter condition to the
        /// settings load (LoadObjectSettingsAsync). Null for a plain table.
        /// </summary>
        private object databaseObject;

        /// <summary>The list's design setting as the settings load read it last (LoadObjectSettingsAsync).</summary>
        private IObjectDesignSetting _reportContainerTemplate;

        /// <summary>Whether the list's design setting names a report template (GetReportTemplates).</summary>
        public bool HasReportTemplate { get; private set; }

        /// <summary>
        /// Looks whether a report template is there for the list: the design setting read last
        /// names it by its report identifier.
        /// </summary>
        private Task GetReportTemplates()
        {
            HasReportTemplate = !string.IsNullOrEmpty(_reportContainerTemplate?.reportIdentifier);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Prepares the grid's columns after the settings load: when the field names are set, or
        /// the restored layout brought no columns, the columns are generated from the table the
        /// list loads next; otherwise the restored columns stay.
        /// </summary>
        private void CreateColumns(bool bSetFieldNames)
        {
            gridDataControl1.AutoPopulateColumns = bSetFieldNames || gridDataControl1.Columns.Count == 0;
        }

        /// <summary>
        /// Writes a system event of the list to the log (GetFieldNamesAsync writes one when the list
        /// has no column set of its own).
        /// </summary>
        private Task WriteSystemEventAsync(string text)
        {
            this.LogInfo(text, null, LogCategory);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Makes a stored layout string ready to be restored (RestoreLayoutAsync): a layout saved
        /// through GetLayoutXml may start with the byte order mark of its UTF-8 stream, which is
        /// dropped along with surrounding white space; null gives an empty layout.
        /// </summary>
        private static string NormalizeLayout(string layoutString)
        {
            return (layoutString ?? string.Empty).TrimStart('\uFEFF').Trim();
        }

        /// <summary>
        /// Whether a sort entry of the grid goes into the order the print manager gets
        /// (GetActiveGridOrderBy): it names a field that is a column of the grid.
        /// </summary>
        private bool MatchesSortField(GridSortInfo entry)
        {
            return !string.IsNullOrEmpty(entry.FieldName) && Grid.Columns.Any(c => c.FieldName == entry.FieldName);
        }

        /// <summary>
        /// Prepares the columns before the rows are bound: the columns are generated from the table
        /// when the grid has none yet (see CreateColumns).
        /// </summary>
        private void PrepareColumns()
        {
            CreateColumns(false);
        }

        private void UpdateSummaryVisibility()
        {
            DataViewBase view = Grid.View;
            IEnumerable<GridSummaryItem> items = Grid.TotalSummary.OfType<GridSummaryItem>();
            // The footer is shown only while at least one total summary item is visible.
            view.ShowTotalSummary = items.Count(n => n.Visible) > 0;
        }

        /// <summary>
        /// Puts back the layout the grid saved last (SaveSetting), after an extension's refresh may
        /// have rebuilt the columns; without a saved layout the columns stay as they are.
        /// </summary>
        private async Task ApplyLayoutAsync()
        {
            if (!string.IsNullOrEmpty(LastSavedLayout))
                await RestoreLayoutAsync(LastSavedLayout);
        }

        /// <summary>
        /// The desktop's print button is enabled while the list shows rows (set after each load).
        /// Without a desktop there is no button.
        /// </summary>
        private void SetPrintButtonEnableDisable()
        {
            if (Desktop == null)
                return;
            Desktop.ToolButtonPrint.IsEnabled = ConnectorDataTable != null && ConnectorDataTable.RowCount > 0;
        }

        /// <summary>
        /// Lets the rows of the grid be focused again (MoveFirstRow): the view moves by cell while
        /// editing is allowed, by row otherwise.
        /// </summary>
        private void GridAllowSelection()
        {
            DataViewBase view = gridDataControl1.View;
            view.NavigationStyle = view.AllowEditing ? GridViewNavigationStyle.Cell : GridViewNavigationStyle.Row;
        }

        /// <summary>
        /// Whether files or rows may be dropped on the grid (LoadData, which then marks it a document
        /// grid): a drop adds them to the object's records, so it is allowed where the object allows
        /// adding new records.
        /// </summary>
        private Task<bool> IsDropAllowedAsync(IServerConnector connector, string objectName)
        {
            return Task.FromResult(connector.GetDatabaseObjectAllowAddNew(objectName));
        }

        /// <summary>
        /// Raised by Dispose before the grid lets go of its state.
        /// </summary>
        public event EventHandler Closed;

        protected virtual void OnClosed(EventArgs e)
        {
            Closed?.Invoke(this, e);
        }

        /// <summary>
        /// Detaches the handlers the grid attached to its grid control: the mouse handlers of the
        /// view, the drop handlers and the master row handlers.
        /// </summary>
        private void ReleaseGridEvents(GridControl grid)
        {
            if (grid.View != null)
            {
                grid.View.PreviewMouseDown -= OnGridMouseDown;
                grid.View.MouseMove -= OnGridMouseMove;
            }
            grid.DragEnter -= Grid_DragEnter;
            grid.Drop -= Grid_Drop;
            grid.MasterRowExpanded -= new DevExpress.Xpf.Grid.RowEventHandler(Grid_MasterRowExpanded);
            grid.MasterRowCollapsed -= new DevExpress.Xpf.Grid.RowEventHandler(Grid_MasterRowCollapsed);
        }

        /// <summary>
        /// Finds the property notifier that watches a column (see Dispose).
        /// </summary>
        private sealed class ColumnMatchContext
        {
            public GridColumn Column;

            public bool MatchesColumn(PropertyChangeNotifier notifier)
            {
                return notifier.PropertySource == Column;
            }
        }

        // State of the list that Dispose lets go of; nothing of the built pieces reads it, so each
        // is held as the plain object (or handler) Dispose clears.
        private object EditingItem;
        private object CurrentServerSetting;
        private object DetailView;
        private object FilterExpression;
        private object DashboardVariables;
        private object DataTablesByName;
        private object GridData;
        private object AvailableGridTypes;
        private EventHandler RefreshCompletedHandler;
        #endregion

        /// <summary>
        /// The conditions taken over from the filter the grid's table had before a new filter was
        /// set (see FilterDataRowsTakeViews): variable comparisons and comparisons without a field
        /// name are left out, and a field the new filter sets drops the taken-over condition.
        /// </summary>
        public cFilter GlobalFilter;

        public partial class EventSetColumnStyle
        {
            /// <summary>Whether a handler supplied a cell style.</summary>
            public bool HasStyle => Style != null;
        }

        /// <summary>
        /// The state a double click hands to its handlers: the grid, and which of the pending
        /// load, save or refresh the modifier keys asked for (see OnPreviewMouseDoubleClick and
        /// HandleRowClickAsync).
        /// </summary>
        private sealed partial class GridInputHandlers
        {
            public VelrinexGrid Grid;
            public bool HasPendingLoad;
            public bool HasPendingSave;
            public bool HasPendingRefresh;
        }

        /// <summary>
        /// Saves the current layout under SettingName, then records it as the last saved layout.
        /// Both early returns leave LastSavedLayout unchanged.
        /// </summary>
        public void SaveSetting()
        {
            // The ConnectorDataTable property is read once into a local so that the null check and the
            // Connector read use the same instance.
            ServerConnectorDataTable dataTable = ConnectorDataTable;
            IServerConnector dataConnector = dataTable != null ? dataTable.Connector : null;
            // Without a data table or connector there is no server to save to, so the method does
            // nothing.
            if (dataConnector == null)
            {
                return;
            }

            // A data-bound grid is never saved. No server call is made and LastSavedLayout is not
            // touched.
            if (isDataBound)
            {
                return;
            }

            string strLayout = GetLayoutXml();
            ConnectorDataTable.Connector.SaveDatabaseObjectDesignSetting(ConnectorDataTable.ObjectName, true, true, DesignTypeName, strLayout, string.Empty);

            // The local layout cache is updated only when the grid type is below GridType.Element
            // or above GridType.BI. Types inside that range are saved to the server only. This
            // comparison depends on the numeric order of the GridType enum, so reordering or
            // inserting members shifts which types reach the cache.
            if (currentGridType < GridType.Element || currentGridType > GridType.BI)
            {
                Desktop.LayoutCache.SetLayout(ConnectorDataTable.ObjectName, strLayout);
            }

            // The save is started, not awaited: LastSavedLayout takes the new layout at once, and
            // a failing save on the server does not restore the previous value.
            LastSavedLayout = strLayout;
        }


        /// <summary>
        /// After a click on the grid's view, keyboard focus goes back to the view, so typing lands in
        /// the grid's cells (the first row's filter field).
        /// </summary>
        private Task FocusCellEditor()
        {
            gridDataControl1.View?.Focus();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Scrolls the focused row into view and brings the grid into view inside its container (the
        /// detail view calls this for the first grid of a group).
        /// </summary>
        public void BringDataIntoView()
        {
            if (gridDataControl1.View != null)
                gridDataControl1.View.ScrollIntoView(gridDataControl1.View.FocusedRowHandle);
            BringIntoView();
        }

        /// <summary>Raised after the grid's records were bound anew (DetailItemSource set).</summary>
        public event EventHandler DataSourceChanged;

        /// <summary>Raised when a row of the grid's view was double-clicked.</summary>
        public event EventHandler UcMouseDoubleClick;

        /// <summary>
        /// Called by the desktop before it removes the grid: the grid lets go of its records and the
        /// data table is released, as Dispose does, while the control itself stays.
        /// </summary>
        public Task CloseDataSource()
        {
            gridDataControl1.ItemsSource = null;
            if (ConnectorDataTable != null)
            {
                ConnectorDataTable.Dispose();
                ConnectorDataTable = null;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Makes the filter the grid's quick filter; the load that follows applies it to the records.
        /// </summary>
        private void SetQuickFilter(cFilter filter)
        {
            quickFilter = filter;
        }

        private bool IsMouseOverRow(MouseEventArgs e)
        {
            var rowHandle = gridDataControl1.View.GetRowHandleByMouseEventArgs(e);
            return gridDataControl1.GetRow(rowHandle) != null;
        }

        /// <summary>
        /// Arms a drag only when the left button goes down over a data row. The press position is kept
        /// in screen-independent element coordinates (relative to null).
        /// </summary>
        private void OnGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            dragStartPoint = e.GetPosition(null);
            dragArmed = IsMouseOverRow(e);
        }

        private void OnGridMouseMove(object sender, MouseEventArgs e)
        {
            // IsDragSuppressed blocks drag starts without changing the armed state.
            if (IsDragSuppressed)
                return;
            Point pos = e.GetPosition(null);
            // A drag starts only after movement beyond the system minimum drag distance on either
            // axis, while the button is still held over a row.
            if (dragArmed && AllowRowDrag && e.LeftButton == MouseButtonState.Pressed && IsMouseOverRow(e) &&
                (Math.Abs(pos.X - dragStartPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                 Math.Abs(pos.Y - dragStartPoint.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                var rowHandle = gridDataControl1.View.GetRowHandleByMouseEventArgs(e);
                // Disarming before DoDragDrop prevents a second drag during the same press, because
                // DoDragDrop blocks until the drop ends.
                dragArmed = false;
                DragDrop.DoDragDrop(gridDataControl1, GetRowPK(rowHandle), DragDropEffects.Move);
            }

            // The start point is reset on every move, so the threshold is measured against the
            // previous move event and not the original press.
            dragStartPoint = e.GetPosition(null);
        }

        /// <summary>
        /// Whether the grid's database object has child objects that can be shown as details of a
        /// row (read from the data table's child database objects).
        /// </summary>
        public bool HasDetails => ConnectorDataTable?.ChildDatabaseObjects != null && ConnectorDataTable.ChildDatabaseObjects.Count > 0;

        public GridHierarchyType GridHierarchyType
        {
            get
            {
                return this.hierarchyType;
            }
            set
            {
                // A grid without details can only be Flat, whatever value is requested.
                if (this.HasDetails == false)
                    value = GridHierarchyType.Flat;

                this.hierarchyType = value;

                if (value == GridHierarchyType.Flat && this.Grid != null)
                {
                    this.Grid.View = this.myTableView;
                    (this.TableView as DevExpress.Xpf.Grid.TableView).AllowMasterDetail = false;
                }

                // This path uses Grid without a null check, unlike the Flat branch above.
                if (value != GridHierarchyType.MasterDetail)
                    return;

                this.isRecordLocked = true;
                // Each handler is detached before it is attached, so repeated MasterDetail
                // assignments leave exactly one subscription.
                this.Grid.MasterRowExpanded -= new DevExpress.Xpf.Grid.RowEventHandler(this.Grid_MasterRowExpanded);
                this.Grid.MasterRowExpanded += new DevExpress.Xpf.Grid.RowEventHandler(this.Grid_MasterRowExpanded);
                this.Grid.MasterRowCollapsed -= new DevExpress.Xpf.Grid.RowEventHandler(this.Grid_MasterRowCollapsed);
                this.Grid.MasterRowCollapsed += new DevExpress.Xpf.Grid.RowEventHandler(this.Grid_MasterRowCollapsed);
            }
        }

        /// <summary>
        /// A collapse reloads the whole list. An expand only records the row key.
        /// </summary>
        private async void Grid_MasterRowCollapsed(object sender, DevExpress.Xpf.Grid.RowEventArgs e)
        {
            await this.GridListFilterChanged();
        }

        private void Grid_MasterRowExpanded(object sender, DevExpress.Xpf.Grid.RowEventArgs e)
        {
            try
            {
                if(e.Row is System.Data.DataRowView dataRowView)
                {
                    string id = dataRowView["uid__"].ToString();

                    // Keys are taken from uid__ and stored once, even if the same row expands
                    // again.
                    if (this.ExpandedMasterKeys.Contains(id) == false)
                    {
                        this.ExpandedMasterKeys.Add(id);
                        this.Log($"Grid_MasterRowExpanded active, added Rows {id} for {this.Name}, Rows {this.ExpandedMasterKeys.Count}", null);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex);
            }
        }

        /// <summary>
        /// Runs when the grid has been loaded.
        /// </summary>
        private async void HandleGridLoaded(object? s, EventArgs? e)
        {
        }

        public List<string> GetSelectedGUIDS()
        {
            List<string> guids = new List<string>();
            if (this.TableView == null)
                return guids;

            // With no rows selected, the focused row's GUID is used instead, and an empty GUID
            // adds nothing to the list.
            if (this.TableView.SelectedRows != null && this.TableView.SelectedRows.Count == 0)
            {
                string guid = this.GetGuidFromActiveRecord(true);
                if (guid.Length > 0)
                    guids.Add(guid);
            }
            else
            {
                // Detached rows are skipped because they no longer belong to a table. Each
                // remaining row must have a string in its "GUID" column, or the cast throws.
                guids.AddRange(this.TableView.SelectedRows.OfType<DataRowView>().Select(d => (DataRowView)d).Where(d => d.Row.RowState != System.Data.DataRowState.Detached).Select(d => (string)d["GUID"]));
            }

            return guids;
        }

        private void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            FillMenu();
            // Handled stops the Click event from routing further once the menu is filled.
            e.Handled = true;
        }

        private void OnSettingsOpened(object sender, RoutedEventArgs e)
        {
            // The arrow cursor overrides any busy cursor while the settings pane is open;
            // OnSettingsDismissed clears the override again.
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void OnSettingsDismissed(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Brings the list's status up to date after a load (LoadData, the cached refresh): the row
        /// loaded only to detect a further page is dropped and HasNextPage is set (UpdatePageButtons).
        /// </summary>
        private void UpdateStatus()
        {
            if (ConnectorDataTable?.Table == null)
            {
                return;
            }

            UpdatePageButtons();
        }

        /// <summary>
        /// Removes the extra row that was loaded to detect a further page and marks that a next page exists.
        /// </summary>
        private void UpdatePageButtons()
        {
            // The page is loaded with one row more than PageSize, so a count of exactly PageSize +
            // 1 means a further page exists. With PageSize 50, a RecordCount of 51 goes on; 50 or
            // 30 leaves the table as it is.
            if (ConnectorDataTable.RowCount != GetPageSize() + 1)
            {
                return;
            }

            // This guards the removal, so a table that already holds PageSize rows or fewer keeps
            // every row. Calling this a second time on the same data never drops a real record.
            if (ConnectorDataTable.Table.Rows.Count <= GetPageSize())
            {
                return;
            }

            // The last row is the extra one loaded only to detect the next page, so it is removed
            // before it is shown. HasNextPage is only set to true here and is never reset to false
            // in this method.
            ConnectorDataTable.Table.Rows.RemoveAt(ConnectorDataTable.Table.Rows.Count - 1);
            HasNextPage = true;
        }

        /// <summary>
        /// The grid that shows this list's data when that is not this grid itself; the desktop's
        /// ActiveGrid and ActiveElement prefer it. Null while the list shows its data itself.
        /// </summary>
        public VelrinexGrid DataControl { get; set; }

        /// <summary>
        /// Returns false for a null guid or when the record cannot be opened; otherwise true, even
        /// when the before-show event cancels the display.
        /// </summary>
        public async Task<bool> OpenRecordAsync(string guid)
        {
            if (guid == null)
            {
                return false;
            }

            // A row count of zero or less for the guid is treated as not openable, and the same
            // message as in EditSelectedAsync is shown.
            if (!InstanceHolder45.Invoke(this, InstanceHolder45.Slot06) || RowCountReader.Invoke(guid, RowCountReader.Default) <= 0)
            {
                InstanceHolder722.Invoke(Holder041.Invoke(Holder041.Slot10), DialogButtons.Ok, null, null, null, null, null, InstanceHolder722.Instance);
                return false;
            }

            // The handler is copied to a local so that it cannot become null between the check and
            // the call.
            GridDoubleClickEventHandler clickHandler = doubleClickHandler;
            if (clickHandler != null)
            {
                clickHandler(this, new GridClickEventArgs(guid));
            }

            // Without a detail handler, only the double-click event is raised and nothing more is
            // shown.
            if (showDetailRecordHandler == null)
            {
                return true;
            }

            if (InstanceHolder45.Invoke(this, InstanceHolder45.Slot04))
            {
                EventBeforeShowObject beforeShowArgs = new EventBeforeShowObject(this, guid);
                await SingletonHolder075.Invoke(ConnectorAccessor2.Invoke(recordTable, ConnectorAccessor2.Default), this, beforeShowArgs, NameLookup.Invoke(187562, NameLookup.Default), SingletonHolder075.SharedInstance1);
                // When the before-show args report cancellation, no detail view is raised.
                if (InstanceHolder45.Invoke(beforeShowArgs, InstanceHolder45.Slot05))
                {
                    return true;
                }

                VelrinexObject record = new VelrinexObject(
                    SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220),
                    SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220),
                    SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220),
                    StateMachine2.Invoke(recordTable, StateMachine2.Primary),
                    true,
                    guid);
                ShowDetailRecordEventHandler detailHandler = showDetailRecordHandler;
                GridDetailObjectEventArgs detailArgs = new GridDetailObjectEventArgs(record, guid, InstanceHolder93.Invoke(this, InstanceHolder93.Instance19), false);
                SingletonHolder144.Invoke(detailArgs, isRecordLocked, SingletonHolder144.Instance11);
                detailHandler(this, detailArgs);
                return true;
            }

            // When the check at 88 fails, the record is opened through this call instead of the
            // detail event.
            await SingletonHolder424.Invoke(InstanceHolder167.Invoke(this, InstanceHolder167.Instance04), SingletonHolder563.Invoke(recordTable, SingletonHolder563.Slot220), guid, true, SingletonHolder424.Instance2);
            return true;
        }

        /// <summary>
        /// Every path returns true, including when adding is disallowed, not permitted or
        /// cancelled, so callers cannot tell whether a record was added.
        /// </summary>
        async Task<bool> ProcessAddNew()
        {
            if (!this.CanAddNew)
                return true;

            if (!this.Connector.GetDatabaseObjectAllowAddNew(this.ObjectName))
                return true;

            // With no handler registered, the before-add event is never raised and nothing is
            // built.
            if (this.newDetailRecordHandler != null)
            {
                var args = new EventBeforeAddNew(this);
                // The event is awaited before checking Handled, so a handler can veto the add.
                await this.Connector.DoPluginEvent(this, args, "EVENT_PLACEHOLDER");

                if (args.Handled)
                    return true;

                // Table name is passed twice, once per matching constructor parameter.
                var obj = new VelrinexObject(this.ParentObjectName, this.ObjectName, this.ObjectName, this.ConnectorDataTable.FieldNames, true, string.Empty);
                this.newDetailRecordHandler(this, new GridDetailObjectEventArgs(obj, string.Empty, false, false));
            }

            return true;
        }

        /// <summary>
        /// A change of the bound rows (rows added or removed in the table the grid shows) marks the
        /// displayed columns for an update, as a new load does (LoadTableData).
        /// </summary>
        private void OnItemsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            updateDisplayedColumns = true;
        }

        /// <summary>
        /// Deletes the record of the active row through the grid's table (Delete). False when the
        /// grid has no table or no active record, or when the table does not delete it.
        /// </summary>
        private async Task<bool> DeleteObject()
        {
            string guid = GetGuidFromActiveRecord();
            if (ConnectorDataTable == null || string.IsNullOrEmpty(guid))
            {
                return false;
            }

            return await ConnectorDataTable.Delete(guid);
        }

        /// <summary>
        /// Reloads the report data the grid shows: the list's records are read again (RefreshAsync).
        /// </summary>
        public Task UpdateReportData()
        {
            return RefreshAsync(true);
        }

        /// <summary>
        /// True while the program runs under a debugger (development); the grid's state text then
        /// says so (DescribeState).
        /// </summary>
        private bool IsInDevelopmentMode => System.Diagnostics.Debugger.IsAttached;

        /// <summary>
        /// Builds the grid's view on demand (InitializeComponent builds it only once).
        /// </summary>
        private void ManualInit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The text a linked column shows for a record: for a column "Link.Field" the record
        /// <paramref name="id"/> (its GUID) of the object the link field points to is read and the
        /// value of its field returned; empty when the link or the record is not found. A column
        /// without a link shows the id itself.
        /// </summary>
        public async Task<string> GetDisplayTextById(string columnName, object id)
        {
            if (ConnectorDataTable == null || string.IsNullOrEmpty(columnName) || id == null)
            {
                return string.Empty;
            }

            int dot = columnName.LastIndexOf('.');
            if (dot < 0)
            {
                return id.ToString() ?? string.Empty;
            }

            cFields fields = await Connector.GetObjectFields(ObjectName);
            cField? linkField = fields?[columnName.Substring(0, dot)];
            if (linkField == null || string.IsNullOrEmpty(linkField.LinkDatabaseObject))
            {
                return string.Empty;
            }

            string fieldName = columnName.Substring(dot + 1);
            var table = new ServerConnectorDataTable(Connector, linkField.LinkDatabaseObject, new cFieldNames { fieldName });
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, id.ToString()));
            await table.Open(filter);

            if (table.RowCount == 0 || !table.Fields.ContainsKey(fieldName))
            {
                return string.Empty;
            }

            return table.Fields[fieldName].ValueString;
        }

        /// <summary>
        /// Opens the settings pane beside the list: the pane and its splitter are shown (closing
        /// collapses both again).
        /// </summary>
        public Task ShowSettings()
        {
            grdSettings.Visibility = Visibility.Visible;
            SettingsGridSplitter.Visibility = Visibility.Visible;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The border an editable detail list shows while it has the focus (Grid_GotFocus), the
        /// system's active border, as the lost focus goes back to the inactive one.
        /// </summary>
        private static Brush FocusedBorderBrush => SystemColors.ActiveBorderBrush;

        /// Initializes a grid that the desktop shows before it was filled (its ObjectName is still
        /// empty): the user's settings of the grid's object are loaded (LoadFilteredSettingsAsync with
        /// its defaults), so that its layout can be loaded after.
        /// </summary>
        public Task InitializeAsync()
        {
            return LoadFilteredSettingsAsync(false, false);
        }

        /// <summary>
        /// The grid's child grids (the detail lists it holds); null once the grid is disposed.
        /// </summary>
        public List<VelrinexGrid> Children => childGrids;

        /// <summary>
        /// The desktop's refresh button is offered for a list that LoadData reads again: one with a
        /// table that is no report list and not disposed.
        /// </summary>
        public bool CanRefresh => ConnectorDataTable != null && GridType != GridType.Report && !disposed;

        /// <summary>
        /// The detail grid inside this grid that is active now; a detail view looks through the
        /// grid to it when asked for its active control.
        /// </summary>
        public VelrinexGrid? ActiveDetail
        {
            get => activeDetailGrid;
            set => activeDetailGrid = value;
        }

        /// <summary>
        /// The display text of each visible row, in order: the row's cell in the first visible
        /// column (a selection box's list shows its display field there); empty without rows or
        /// columns.
        /// </summary>
        public List<string> Text
        {
            get
            {
                var texts = new List<string>();
                var column = TableView?.VisibleColumns.FirstOrDefault();
                if (gridDataControl1 == null || column == null)
                    return texts;

                for (int visibleIndex = 0; visibleIndex < gridDataControl1.VisibleRowCount; visibleIndex++)
                    texts.Add(gridDataControl1.GetCellDisplayText(gridDataControl1.GetRowHandleByVisibleIndex(visibleIndex), column.FieldName));
                return texts;
            }
        }

        /// <summary>
        /// The grid's menu is filled as it opens (OnGridMenuShowing); the handler is attached once.
        /// </summary>
        private void FillMenu()
        {
            gridDataControl1.View.GridMenu -= OnGridMenuShowing;
            gridDataControl1.View.GridMenu += OnGridMenuShowing;
        }
    }
}
