using Microsoft.Win32;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private VelrinexGrid parentGrid;
        public static readonly DependencyProperty FieldsSearchProperty = DependencyProperty.Register(
            nameof(FieldsSearch), typeof(string), typeof(VelrinexDetailViewEx), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty DesignModeRibbonVisibleProperty = DependencyProperty.Register(
            nameof(DesignModeRibbonVisible), typeof(bool), typeof(VelrinexDetailViewEx), new PropertyMetadata(false));
        private static readonly DependencyProperty ExtensionFocusProperty = DependencyProperty.Register(
            nameof(SettingsEnabled), typeof(bool), typeof(VelrinexDetailViewEx), new PropertyMetadata(false, OnSettingsChanged));
        private static readonly DependencyProperty DesignModeRibbonModelProperty = DependencyProperty.Register(
            nameof(DesignModeRibbonModel), typeof(DesignModeRibbon), typeof(VelrinexDetailViewEx), new PropertyMetadata(null));

        /// <summary>
        /// Extension view models are grouped by the control they belong to, so each control's
        /// extensions can be found directly.
        /// </summary>
        private readonly Dictionary<object, List<DesktopExtensionViewModel>> extensionViewModels;
        /// <summary>
        /// Dashboard variables with their current values, grouped by control in the same way as the
        /// extension view models.
        /// </summary>
        private readonly Dictionary<object, List<DashboardVariableWithValueViewModel>> dashboardVariablesByControl;
        /// <summary>
        /// Maps a typed character to the control it should reach, so keys are stored as characters
        /// rather than virtual-key codes.
        /// </summary>
        private readonly Dictionary<char, Control> controlsByKey;
        private readonly string captionSuffix;
        private object currentContent;
        private bool isLoadingDesign;
        private bool isEditLocked;
        private bool allowFailures;
        private string caption;
        private string lastSavedDesign;
        private object cachedSender;
        private List<FrameworkElement> renderedElements;
        private DesktopMenu desktopMenu;
        private VelrinexFieldSelection fieldSelection;
        private VelrinexControlField currentField;
        private bool isInitialized;
        private object pendingState;
        private LayoutGroup layoutGroup;
        private string fieldNameFilter;
        private bool isFormLoaded;
        public IList<DesktopExtensionModel> CurrentExtensionModels;
        private LayoutControl layoutControl;
        private SelectionBoxAdorner selectionAdorner;
        private VelrinexControlField previousFocusedField;
        private string focusedFieldName;
        private DispatcherTimer firstTimer;
        private DispatcherTimer focusTimer;
        private DispatcherTimer closeTimer;
        internal bool isDirty;
        /// <summary>
        /// Nullable so that "no record shown yet" stays distinct from any real record id.
        /// </summary>
        private long? lastRecordId;
        /// <summary>
        /// Filled by SetChildGridShowAllRecords; keyed by parent record link and child name.
        /// </summary>
        private Dictionary<string, bool> childGridShowAll;
        private string selectedDesignName;
        private List<VelrinexControlField> activeFields = new List<VelrinexControlField>();
        private string boxSaveGuid;
        private bool embeddedFlag;
        private string lastDesignGuid;
        private string internalName;
        private List<AttachmentObject> attachmentObjects = new List<AttachmentObject>();
        private IActiveSetting activeSettingRef;
        private object senderObject;
        private object fromSenderObject;
        private object fromControlObject;
        private string parentGuidFieldName;
        private string parentGuidValue;
        private string activeGuidValue;
        private CSelectedControls selectedControlsValue;
        private ServerConnectorDataTable connectorTable;
        private VelrinexDesktop desktopRef;
        private bool designChanged;
        private bool doNotLoadNextTime;
        private List<DetailGridSettingObjectModel> detailGridSettings = new List<DetailGridSettingObjectModel>();
        private bool isReadOnly;
        private bool isDisposing;
        private IServerConnector serverConnector;
        private EventHandler activeControlChanged;
        private EventHandler closeHandler;
        private CloseMeEventHandler closeMeHandler;
        private EventHandler selectionHandler;
        private DetailViewEventHandler detailViewHandler;
        private DetailViewSelectionChanged selectionChangedHandler;
        private RoutedEventHandler afterRecordSavedHandler;
        private object focusedControl;
        private string lastTransferPosition;
        private bool isSearchActive;
        private List<string> recentKeys;
        private List<VelrinexButton> buttons;
        private ObservableCollection<DesktopExtensionItem> desktopExtensionItems = new ObservableCollection<DesktopExtensionItem>();
        private bool goBackFlag;
        private List<Control> controls;
        private bool isSelectionMode;
        private DependencyObject dragSource;
        private bool isDragging;
        private bool isClosing;
        // The control that a refresh leaves out (the one being edited), set by ShowData/ShowDataAsync.
        private Control showNotThisControl;
        // Loads of the record and of its child objects that are still to come.
        private int pendingLoadCount;

        /// <summary>
        /// Turns a virtual key plus keyboard state into the character it would type under the
        /// current layout, written into the buffer.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ToUnicode")]
        private static extern int ToUnicode(uint virtualKey, uint scanCode, byte[] keyState, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer, int bufferSize, uint flags);

        /// <summary>
        /// Fills a 256-byte array with the state of every virtual key; the array passed in must be
        /// at least that long.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyboardState")]
        private static extern bool GetKeyboardState(byte[] keyState);

        /// <summary>
        /// Converts between virtual-key codes and scan codes, in the direction chosen by the map
        /// type.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MapVirtualKey")]
        private static extern uint MapVirtualKey(uint code, MapType mapType);

        public void SetChildGridShowAllRecords(string name)
        {
            // Keys combine the parent record link with the child name, so the same child list
            // under two different parent records is tracked separately. For example, ParentGUID
            // "A1" and name "Orders" give "A1_Orders".
            string sKey = $"{this.ParentGUID}_{name}";
            // Adding is one-way: an existing key is left as it is, and nothing shown here removes
            // or resets an entry once set.
            if (this.childGridShowAll.ContainsKey(sKey))
                return;
            // Only true is ever stored, so presence of the key alone marks the child list as
            // showing all records.
            this.childGridShowAll[sKey] = true;
        }

        #region > Cosmetic Properties

        /// <summary>
        /// Static callback of a dependency property; it forwards to the instance, and the cast
        /// assumes the property is only registered on this control type.
        /// </summary>
        private static void OnSettingsChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((VelrinexDetailViewEx)sender).SettingsEnabledChanged(e);
        }

        /// <summary>
        /// Forwards to the instance handler; the cast fails if the property is attached to any
        /// other type.
        /// </summary>
        private static void OnEmbeddedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((VelrinexDetailViewEx)sender).EmbeddedChanged();
        }

        private static bool? IsInsideDetailView(object sender)
        {
            // Only the direct visual parent is looked at here; deeper ancestors are left to
            // CheckDesktopUserControlEmbedded.
            DependencyObject parent = VisualTreeHelper.GetParent((DependencyObject)sender);
            // Null means "unknown" rather than "not embedded": a control not yet in the visual
            // tree has no parent to judge by.
            if (parent == null)
                return null;
            // A detail view placed directly inside another detail view counts as embedded without
            // further checks.
            if (parent is VelrinexDetailViewEx)
                return true;
            return parent.CheckDesktopUserControlEmbedded();
        }

        /// <summary>
        /// Forwards the property change, with its old and new values, to the instance.
        /// </summary>
        private static void OnActiveGuidChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((VelrinexDetailViewEx)sender).ActiveGuidChanged(e);
        }

        #endregion

        #region > public properties

        /// <summary>
        /// The caption of the view's tab: set by the desktop from the object's caption, or by a
        /// design that carries one.
        /// </summary>
        public string TabCaption { get; set; }

        public string SelectedDesignName
        {
            get { return selectedDesignName; }
            set { selectedDesignName = value; }
        }

        /// <summary>
        /// Only this control can replace the list, but callers may still change the contents of the
        /// list they receive.
        /// </summary>
        public List<VelrinexControlField> ActiveControls
        {
            get { return activeFields; }
            private set { activeFields = value; }
        }

        public string BoxToSaveGUID
        {
            get { return boxSaveGuid; }
            set { boxSaveGuid = value; }
        }

        public bool IsEmbedded
        {
            get { return embeddedFlag; }
            set { embeddedFlag = value; }
        }

        public string LastDesignGUID
        {
            get { return lastDesignGuid; }
            set { lastDesignGuid = value; }
        }

        public string InternalName
        {
            get { return internalName; }
            set { internalName = value; }
        }

        /// <summary>
        /// Plain accessors with no copy: callers get and set the same list instance.
        /// </summary>
        private List<AttachmentObject> GetAttachmentObjects()
        {
            return attachmentObjects;
        }

        private void SetAttachmentObjects(List<AttachmentObject> value)
        {
            attachmentObjects = value;
        }

        public IActiveSetting ActiveSetting
        {
            get { return activeSettingRef; }
            set { activeSettingRef = value; }
        }

        public object Sender
        {
            get { return senderObject; }
            set { senderObject = value; }
        }

        public object FromSender
        {
            get { return fromSenderObject; }
            set { fromSenderObject = value; }
        }

        public object FromControl
        {
            get { return fromControlObject; }
            set { fromControlObject = value; }
        }

        public string ParentGUIDFieldName
        {
            get { return parentGuidFieldName; }
            set { parentGuidFieldName = value; }
        }

        public string ParentGUID
        {
            get { return parentGuidValue; }
            set { parentGuidValue = value; }
        }

        public VelrinexGrid ParentGrid
        {
            get { return parentGrid; }
            set
            {
                // The field is assigned before the null check, so passing null clears the link
                // without touching the previous grid.
                parentGrid = value;
                // A new parent grid gets this control's data table handed over at once, so both
                // work on the same table; the table present at this moment is the one shared.
                if (value != null)
                    parentGrid.ConnectorDataTable = ConnectorDataTable;
            }
        }

        public bool IsButtonBarVisible
        {
            // Visible is the only state read as shown; Hidden as well as Collapsed reads as false.
            get { return StackPanelButtons.Visibility == Visibility.Visible; }
            set
            {
                // Hiding uses Collapsed rather than Hidden, so the button bar gives up its layout
                // space instead of leaving an empty gap.
                if (value)
                    StackPanelButtons.Visibility = Visibility.Visible;
                else
                    StackPanelButtons.Visibility = Visibility.Collapsed;
            }
        }

        public string ActiveGUID
        {
            get { return activeGuidValue; }
            set { activeGuidValue = value; }
        }

        public CSelectedControls SelectedControls
        {
            get { return selectedControlsValue; }
            set { selectedControlsValue = value; }
        }

        /// <summary>
        /// Set only from inside this control; ParentGrid and EditMode both read it.
        /// </summary>
        public ServerConnectorDataTable ConnectorDataTable
        {
            get { return connectorTable; }
            private set { connectorTable = value; }
        }

        public VelrinexDesktop Desktop
        {
            get { return desktopRef; }
            private set { desktopRef = value; }
        }

        public eDataSetEditMode EditMode
        {
            // Read straight from the data table with no null check, so this throws while
            // ConnectorDataTable is still unset.
            get { return ConnectorDataTable.EditMode; }
        }

        #endregion

        /// <summary>
        /// Builds the view from its page (VelrinexDetailViewEx.xaml) with empty lookup tables; the
        /// constructor below binds it to a record.
        /// </summary>
        public VelrinexDetailViewEx()
        {
            extensionViewModels = new Dictionary<object, List<DesktopExtensionViewModel>>();
            dashboardVariablesByControl = new Dictionary<object, List<DashboardVariableWithValueViewModel>>();
            controlsByKey = new Dictionary<char, Control>();
            childGridShowAll = new Dictionary<string, bool>();
            recentKeys = new List<string>();
            buttons = new List<VelrinexButton>();
            controls = new List<Control>();
            InitializeComponent();
            Loaded += OnViewLoaded;
        }

        /// <summary>
        /// Opens the view on one record of a database object: the data table is bound to the
        /// object, and the record's key becomes the active key that LoadObjectAsync loads (an
        /// empty key loads a new record).
        /// </summary>
        public VelrinexDetailViewEx(VelrinexDesktop desktop, IServerConnector connector, string objectName, string guid, DesktopMenu desktopMenu)
            : this()
        {
            Desktop = desktop;
            Connector = connector;
            this.desktopMenu = desktopMenu;
            ConnectorDataTable = new ServerConnectorDataTable(connector, objectName);
            SetActiveGuid(guid);
        }

        /// <summary>
        /// Takes a record key in any form (a field value included); null gives the empty key of a
        /// new record.
        /// </summary>
        private void SetActiveGuid(object guid)
        {
            ActiveGUID = Convert.ToString(guid) ?? string.Empty;
        }

        /// <summary>
        /// The close strip of the settings panel shows the hand cursor while the mouse is over it.
        /// </summary>
        private void GridDesignModeGridMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((FrameworkElement)sender).Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void GridDesignModeGridMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((FrameworkElement)sender).Cursor = null;
        }

        /// <summary>
        /// The view counts as embedded while it sits inside another detail view; an unknown answer
        /// (not yet in the visual tree) keeps the flag as it is.
        /// </summary>
        private void EmbeddedChanged()
        {
            bool? embedded = IsInsideDetailView(this);
            if (embedded.HasValue)
                IsEmbedded = embedded.Value;
        }

        /// <summary>
        /// A new active GUID set from outside becomes the view's active record key.
        /// </summary>
        private void ActiveGuidChanged(DependencyPropertyChangedEventArgs e)
        {
            SetActiveGuid(e.NewValue);
        }

        /// <summary>
        /// Whether the view shows a record of a hierarchy (the desktop then takes the view's tab
        /// caption as its title and counts it as a hierarchy container).
        /// </summary>
        public bool IsHierarchical { get; set; }

        #region Members the desktop calls

        /// <summary>
        /// Whether the shown record has changes that are not saved yet.
        /// </summary>
        public bool IsDirty => isDirty;

        /// <summary>
        /// Sets or clears the changed state of the shown row; the desktop clears it once it has
        /// reselected the row in the parent grid.
        /// </summary>
        public void SetRowChanged(bool changed)
        {
            isDirty = changed;
        }

        /// <summary>
        /// The key by which a grid reselects the shown row: the active record's GUID.
        /// </summary>
        public string RowTag => ActiveGUID;

        /// <summary>
        /// Sets the row the view shows by its key (RowTag, the active record's GUID).
        /// </summary>
        public void SetRowTag(string rowTag)
        {
            ActiveGUID = rowTag;
        }

        /// <summary>
        /// The desktop shows the view again (OpenNewWindow): with refresh, its record is read again
        /// (RefreshAsync); keepRow says the view keeps the row it shows (its RowTag was set again).
        /// </summary>
        public async Task LoadDetail(bool refresh, bool keepRow)
        {
            if (refresh)
                await RefreshAsync();
        }

        /// <summary>
        /// Marks the view as shown inside another control rather than on its own desktop tab.
        /// </summary>
        public void SetEmbedded(bool embedded)
        {
            IsEmbedded = embedded;
        }

        /// <summary>
        /// Gives the keyboard focus to the view (its active field, else the layout).
        /// </summary>
        public void GiveFocus()
        {
            Focus();
        }

        /// <summary>
        /// Whether the desktop offers its refresh button: a stored record that is not being edited
        /// can be loaded again.
        /// </summary>
        public bool CanRefresh => ConnectorDataTable != null && !string.IsNullOrEmpty(ActiveGUID) && EditMode == eDataSetEditMode.None;

        /// <summary>
        /// Takes the link to the parent record (its key and the field of this record that holds
        /// it), given when the view is opened from a parent's child list.
        /// </summary>
        public void ShowParentRecords(string parentGuid, string parentGuidFieldName)
        {
            ParentGUID = parentGuid;
            ParentGUIDFieldName = parentGuidFieldName;
        }

        /// <summary>
        /// Shows each field control's tooltip text as its tooltip; a control without one keeps
        /// none.
        /// </summary>
        public void ShowToolTips()
        {
            foreach (VelrinexControlField controlField in ActiveControls)
            {
                if (!string.IsNullOrEmpty(controlField.ToolTipText))
                    controlField.ToolTip = controlField.ToolTipText;
            }
        }

        /// <summary>
        /// A design chosen by the caller (for example a saved setting) is built on the form in
        /// place of the one the load applied; without one the form stays as loaded.
        /// </summary>
        public async void SetDesign(SettingObjectModel? design)
        {
            if (string.IsNullOrEmpty(design?.Value))
                return;
            if (await InitForm(design.Value))
                ApplySetting(design.Value);
        }

        #endregion

        public void AttachObject(string databaseObjectName, string recordGuid)
        {
            // With no edit in progress the record already exists, so the link goes to the server
            // at once. Otherwise it is queued in the attachment objects until the record is saved.
            if (ConnectorDataTable.EditMode == eDataSetEditMode.None)
            {
                Connector.AddNewAttachment(ConnectorDataTable.ObjectName, ActiveGUID, Connector.GetDatabaseObjectGUID(databaseObjectName), recordGuid);
                return;
            }

            GetAttachmentObjects().Add(new AttachmentObject { DatabaseObjectName = databaseObjectName, RecordGUID = recordGuid });
        }

        /// <summary>
        /// Whether the view is kept as a cached tab of the desktop; the desktop releases the cached
        /// slot when such a view's tab closes (CloseSelectedTab). Off unless set.
        /// </summary>
        public bool IsCached { get; set; }

        /// <summary>
        /// The record was changed and its edit has ended (it was saved): the view is dirty and in no
        /// edit mode any more.
        /// </summary>
        public bool IsSaved => IsDirty && EditMode == eDataSetEditMode.None;

        /// <summary>
        /// Lays the view out as its stored window layout says (WindowLayout, read by RestoreLayout);
        /// without one the view keeps the layout it has.
        /// </summary>
        public void LoadDockingLayout()
        {
            if (!string.IsNullOrEmpty(WindowLayout))
                RestoreLayout(WindowLayout);
        }

        public string WindowLayout { get; set; }

        private void RestoreLayout(string layout)
        {
            // The layout string is re-encoded as UTF-8 to match the encoding GetLayoutXml reads it
            // back with.
            using (var ms = new System.IO.MemoryStream(new UTF8Encoding().GetBytes(layout)))
            {
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                using (var xr = System.Xml.XmlReader.Create(ms))
                    layoutControl.ReadFromXML(xr);
            }
        }

        // Members the selection box calls.

        /// <summary>
        /// Keys that leave a control: Tab and Enter.
        /// </summary>
        public static bool IsExitControlButton(System.Windows.Input.Key key)
        {
            return key == System.Windows.Input.Key.Tab || key == System.Windows.Input.Key.Enter;
        }

        /// <summary>
        /// Puts recordGuid into the record's field (a reference field of a selection box); false
        /// when the record has no such field.
        /// </summary>
        public System.Threading.Tasks.Task<bool> SelectRecordAsync(cField field, string recordGuid, bool markChanged)
        {
            cField recordField = ConnectorDataTable?.Fields[field.Name];
            if (recordField == null)
                return System.Threading.Tasks.Task.FromResult(false);
            recordField.Value = recordGuid;
            recordField.Changed = markChanged;
            return System.Threading.Tasks.Task.FromResult(true);
        }

        private DetailViewLookupHandler lookupHandler;

        /// <summary>
        /// Opens the lookups (F3) of the view's fields.
        /// </summary>
        public DetailViewLookupHandler LookupHandler => lookupHandler ??= new DetailViewLookupHandler(this);

        /// <summary>
        /// The record selection a view is still applying, which a selection box that loses focus
        /// waits for. A view applies a chosen record before its SelectRecordAsync returns, so
        /// nothing is ever pending: the task is complete.
        /// </summary>
        public static System.Threading.Tasks.Task OnAsyncSel()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// <summary>
        /// True while the desktop shows its loading state over this view (the desktop's
        /// ShowLoadingInTab and CollapseLoadingInTab set it).
        /// </summary>
        public bool MungUI_Loading { get; set; }

        /// <summary>
        /// The type of the setting group the detail view's tab control shows; a dashboard of the
        /// detail view takes its category from its name. Until a group is set it is the detail
        /// view's own type, which names no category.
        /// </summary>
        public Type TabControlSettingGroupType { get; set; } = typeof(VelrinexDetailViewEx);

        /// <summary>
        /// Refreshes the lists of the view (the calls dialog, plugins): with bRefreshGrids the
        /// grids on the shown tab (the visible ones) read their data again, force reloads them even
        /// when unchanged; without it nothing is refreshed.
        /// </summary>
        [UsedByPlugins]
        public async Task Refresh(bool bRefreshGrids, bool force = false)
        {
            if (!bRefreshGrids)
                return;

            var grids = new List<VelrinexGrid>();
            var pending = new Stack<DependencyObject>();
            pending.Push(this);
            while (pending.Count > 0)
            {
                DependencyObject element = pending.Pop();
                if (element is VelrinexGrid grid)
                {
                    if (grid.IsVisible)
                        grids.Add(grid);
                    continue;
                }
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                    pending.Push(VisualTreeHelper.GetChild(element, i));
            }

            foreach (VelrinexGrid grid in grids)
                await grid.RefreshAsync(force);
        }
    }

    /// <summary>
    /// Whether a desktop user control sits inside a detail view.
    /// </summary>
    internal static class DesktopUserControlEmbedding
    {
        /// <summary>
        /// Walks up the visual tree from the element: true at the first detail view found, false
        /// when the top is reached without one.
        /// </summary>
        internal static bool? CheckDesktopUserControlEmbedded(this DependencyObject element)
        {
            for (DependencyObject parent = element; parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is VelrinexDetailViewEx)
                    return true;
            }
            return false;
        }
    }
}
