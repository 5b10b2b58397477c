using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DataLoading;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;
using Velrinex.Client.Windows.Controls.Helpers;
using DocumentPanel = DevExpress.Xpf.Docking.DocumentPanel;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop :
    UserControl,
    IWpfParent,
    IParent,
    IDisposable,
    ISpinningWheelContainer
{
    #region private properties

    private static DependencyProperty VariablesProperty;

    private VelrinexDesktop parentDesktop;

    /// <summary>
    /// Exposes the same field as parentDesktop; setting one changes the other.
    /// </summary>
    public VelrinexDesktop CallingDesktop
    {
        get => parentDesktop;
        set => parentDesktop = value;
    }

    /// <summary>
    /// True only when the looked-up object exists and both of its slots hold non-empty strings; a
    /// null object or an empty first slot yields false without reading the second.
    /// </summary>
    public bool IsAttachmentSelecting
    {
        get
        {
            if (StaticSelfHolder09.Invoke(this, StaticSelfHolder09.Instance01) == null)
                return false;

            if (string.IsNullOrEmpty(StateHolder56.Invoke(StaticSelfHolder09.Invoke(this, StaticSelfHolder09.Instance01),
                    StateHolder56.Slot01)))
                return false;

            return !string.IsNullOrEmpty(StateHolder56.Invoke(
                StaticSelfHolder09.Invoke(this, StaticSelfHolder09.Instance01), StateHolder56.Slot02));
        }
    }


    internal List<UIElement> ExtraElements = new List<UIElement>();


    private Dictionary<UIElement, DesktopElement>
        elementMap = new Dictionary<UIElement, DesktopElement>();

    private EventBindingRegister eventBindingRegister = new EventBindingRegister();

    /// <summary>
    /// -1 means no selection has been recorded yet.
    /// </summary>
    private int lastSelectedIndex = -1;

    private bool focusing = true;

    /// <summary>
    /// One permit: while a load holds it, CurrentCount is 0 and InputLocked reports true; a second
    /// waiter blocks until the holder releases.
    /// </summary>
    private SemaphoreSlim loadLock = new SemaphoreSlim(1, 1);

    private Dictionary<string, List<DesktopExtensionModel>> extensionsByGroup =
        new Dictionary<string, List<DesktopExtensionModel>>();

    private bool isSearchV2 = true;

    private string lastFilterText = string.Empty;

    private object _clientTableFilterLock = new object();
    /// <summary>
    /// Opaque light grey (255, 200, 200, 200) used as the client-side table filter highlight.
    /// </summary>
    private SolidColorBrush ClientTableFilterHighlightColor = new SolidColorBrush(Color.FromArgb(255, 200, 200, 200));

    private IServerConnectorDataTable serverDataTable;

    private string currentKey;

    public IServerConnectorDataTable ReportTable
    {
        get => serverDataTable;
        set => serverDataTable = value;
    }

    public string ReportName
    {
        get => currentKey;
        set => currentKey = value;
    }

    #endregion private properties


    /// <summary>
    /// The static constructor registers the DependencyProperty once per type; registering it again
    /// for the same owner would throw.
    /// </summary>
    static VelrinexDesktop()
    {
        defaultState = new DesktopStateHolder();

        // Registered under the name "DashboardVariables", which XAML bindings and the
        // DashboardVariables property must use; no default value or change callback is given.
        VariablesProperty = DependencyProperty.Register(
            "DashboardVariables",
            typeof(ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel>),
            typeof(VelrinexDesktop));
    }

    public VelrinexDesktop(FrameworkElement parent, DocumentPanel panel, IServerConnector connector, bool bShowMenu)
    {
        // Loader, printer and settings manager are created first and receive this instance before
        // the visual tree exists, so their constructors must not touch named elements.
        contentLoader = new DataLoader(this);

        desktopPrinter = new DesktopPrintManager(this);

        _settingsManager = new DesktopSettingsManager(this);

        DocumentPanel = panel;

        // Runs before InitializeComponent, so it cannot depend on any XAML-created element.
        BoolPropertySetter2.Invoke(this, true, BoolPropertySetter2.Slot01);

        this.extensions = new ObservableCollection<DesktopExtensionViewModel>();

        DashboardVariables = new ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel>();

        toolButtons = new ToolButtonsViewModel();

        // Every named element used below (tool buttons, stack panels, image sources) is created
        // here, so all assignments to them must stay after this call.
        InitializeComponent();

        BindingSetter.Invoke(this.StackPanelMethods, ChildElementLocator.Invoke(this, ChildElementLocator.Slot01),
            BindingSetter.Slot01);
        BindingSetter.Invoke(this.StackPanelClose, ChildElementLocator.Invoke(this, ChildElementLocator.Slot01),
            BindingSetter.Slot01);
        BindingSetter.Invoke(this.GridVariables, ChildElementLocator.Invoke(this, ChildElementLocator.Slot01),
            BindingSetter.Slot01);

        this.ToolButtonAddNew.Tag = ToolButtonTags.Invoke(ToolButtonTags.AddNew);
        this.ToolButtonEdit.Tag = ToolButtonTags.Invoke(ToolButtonTags.Edit);
        this.ToolButtonDelete.Tag = ToolButtonTags.Invoke(ToolButtonTags.Delete);
        this.ToolButtonCopyToClipboard.Tag =
            ToolButtonTags.Invoke(ToolButtonTags.CopyToClipboard);
        this.ToolButtonAttachObject.Tag =
            ToolButtonTags.Invoke(ToolButtonTags.AttachObject);
        this.ToolButtonCheckOut.Tag = ToolButtonTags.Invoke(ToolButtonTags.CheckOut);
        this.ToolButtonCheckIn.Tag = ToolButtonTags.Invoke(ToolButtonTags.CheckIn);
        this.ToolButtonCancelDocumentEdit.Tag =
            ToolButtonTags.Invoke(ToolButtonTags.CancelDocumentEdit);
        this.ToolButtonHistory.Tag =
            ToolButtonTags.Invoke(ToolButtonTags.History);
        this.ToolButtonSelectAll.Tag = ToolButtonTags.Invoke(ToolButtonTags.SelectAll);
        this.ToolButtonExportExcel.Tag = ToolButtonTags.Invoke(ToolButtonTags.ExportExcel);
        this.ToolButtonPreview.Tag =
            ToolButtonTags.Invoke(ToolButtonTags.Preview);
        this.ToolButtonPrint.Tag = SharedInstanceHolder30.Invoke(SharedInstanceHolder30.Instance01);
        this.ToolButtonPrintDesign.Tag = SharedInstanceHolder30.Invoke(SharedInstanceHolder30.Instance02);
        this.ToolButtonActions.Tag = SharedInstanceHolder30.Invoke(SharedInstanceHolder30.ActionsTag);
        this.ToolButtonChildTables.Tag = SharedInstanceHolder30.Invoke(SharedInstanceHolder30.Instance04);
        this.ToolButtonGenerateAppLink.Tag =
            SharedInstanceHolder30.Invoke(SharedInstanceHolder30.AppLinkTag);

        SingletonHolder86.Invoke(this.DataGrid, this.TextBoxSearchV2, SingletonHolder86.Slot01);

        Connector = connector;

        this._mainWindow = parent;

        // The V2 search box is shown and the older search grid collapsed, matching isSearchV2
        // defaulting to true.
        this.StackPanelSearchBoxV2.Visibility = Visibility.Visible;
        this.GridSearchBox.Visibility = Visibility.Collapsed;
        this.StackPanelSearchBoxV2.SetValue(ThemeManager.ThemeNameProperty,
            NameLookup.Invoke(26916, NameLookup.ResourceSet));
        this.StackPanelMethods.SetValue(ThemeManager.ThemeNameProperty,
            NameLookup.Invoke(26916, NameLookup.ResourceSet));
        this.StackPanelClose.SetValue(ThemeManager.ThemeNameProperty,
            NameLookup.Invoke(26916, NameLookup.ResourceSet));

        if (bShowMenu)
        {
            // Runs Init on the application dispatcher and blocks the constructor
            // until the returned task finishes, so the menu exists before the remaining setup. If
            // the constructor already runs on that dispatcher's thread and the task awaits
            // something that needs that thread, this wait does not return.
            Application.Current.Dispatcher.Invoke<Task>(Init).GetAwaiter().GetResult();
        }

        // Off-screen text block copying the search box font, kept as measureTextBlock so text
        // width can be measured in the same font as the search box.
        TextBlock textBlock = new TextBlock();
        textBlock.FontSize = this.TextBoxSearch.FontSize;
        textBlock.FontFamily = this.TextBoxSearch.FontFamily;
        textBlock.FontStyle = this.TextBoxSearch.FontStyle;
        textBlock.FontWeight = this.TextBoxSearch.FontWeight;
        measureTextBlock = textBlock;

        this.ButtonChangeClientImage.Source =
            new BitmapImage(new Uri(NameLookup.Invoke(62608, NameLookup.ResourceSet)));

        this.ButtonChangeClient.Visibility = Visibility.Visible;

        // The design button and its image are shown only when this check passes; otherwise both
        // are collapsed so no empty image space remains.
        if (Holder049.Invoke(NameLookup.Invoke(44486, NameLookup.ResourceSet), Holder049.Slot04))
        {
            this.ButtonDesignImage.Source =
                new BitmapImage(new Uri(NameLookup.Invoke(62786, NameLookup.ResourceSet)));
            this.ButtonDesign.Visibility = Visibility.Visible;
        }
        else
        {
            this.ButtonDesign.Visibility = Visibility.Collapsed;
            this.ButtonDesignImage.Visibility = Visibility.Collapsed;
        }

        this.ButtonCloseImage.Source =
            new BitmapImage(new Uri(NameLookup.Invoke(62956, NameLookup.ResourceSet)));
        this.ButtonBackwardImage.Source =
            new BitmapImage(new Uri(NameLookup.Invoke(63124, NameLookup.ResourceSet)));
        this.ButtonRefreshImage.Source =
            new BitmapImage(new Uri(NameLookup.Invoke(63294, NameLookup.ResourceSet)));
        this.ButtonForwardImage.Source =
            new BitmapImage(new Uri(NameLookup.Invoke(63462, NameLookup.ResourceSet)));
        this.ButtonChangeFilterTypeImage.Source =
            new BitmapImage(new Uri(NameLookup.Invoke(63630, NameLookup.ResourceSet)));

        InstanceHolder334.Invoke(this, InstanceHolder334.Instance18);

        // Subscribed last, after all other setup, so OnAppsCollectionChanged fires only for
        // breadcrumb changes made once the panel is fully built.
        BreadCrumb.TagList.CollectionChanged += OnAppsCollectionChanged;
    }

    /// <summary>
    /// The dashboard variables of this desktop, kept in the dependency property registered as
    /// "DashboardVariables" in the static constructor.
    /// </summary>
    public ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel> DashboardVariables
    {
        get => (ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel>)GetValue(VariablesProperty);
        set => SetValue(VariablesProperty, value);
    }

    public bool InputLocked()
    {
        // True only while the single permit of loadLock is taken, i.e. a load is in progress;
        // never blocks or takes the permit itself.
        return loadLock.CurrentCount == 0;
    }

    /// <summary>
    /// The GUIDs of the records selected in the desktop's active grid; empty while no grid is shown.
    /// </summary>
    public List<string> GetSelectedIds()
    {
        return ActiveGrid?.SelectedGuids ?? new List<string>();
    }

    /// <summary>
    /// Shows a new Lua container as this desktop's main content and returns it; a script's first
    /// form (LuaForm.Show) is put into it, in the desktop page opened for the script.
    /// </summary>
    public async Task<LuaContainer.LuaContainer> LoadContainerAsync()
    {
        var container = new LuaContainer.LuaContainer();
        container.Initialize(this);
        await SetMainContent(container);
        return container;
    }

    /// <summary>
    /// Makes this desktop the one the user works in (the main window's active desktop): it takes
    /// the keyboard focus.
    /// </summary>
    public void Activate()
    {
        Focus();
    }

    /// <summary>
    /// Reads the data the desktop shows again from the server (the main window's reload).
    /// </summary>
    public Task ReloadAsync()
    {
        return ReloadData();
    }

    /// <summary>
    /// The selected records as key-value sets, for the print manager: a database object selector
    /// gives its own sets; any other content its selected GUIDs (GetSelectedGUIDSWithDetail), each
    /// as a set of the one field "GUID".
    /// </summary>
    public List<UniqueFieldValues> GetSelectedUniqueFieldValues()
    {
        if (this.MainContent is DatabaseObjectSelector.DatabaseObjectSelector selector)
            return selector.SelectedUniqueFieldValues;

        var retVal = new List<UniqueFieldValues>();
        foreach (string guid in GetSelectedGUIDSWithDetail())
            retVal.Add(new UniqueFieldValues { new UniqueFieldValue { FieldName = "GUID", Value = guid } });
        return retVal;
    }

    /// <summary>
    /// F12 in the main window on a list or detail view: the record selected in the desktop's list
    /// opens in a detail view, as a list's ShowDetailRecord opens it; nothing opens while no
    /// record is selected.
    /// </summary>
    public async void ShowSelectedDetails()
    {
        VelrinexGrid grid = ActiveGrid;
        string guid = grid?.SelectedGuids == null ? null : System.Linq.Enumerable.FirstOrDefault(grid.SelectedGuids);
        if (string.IsNullOrEmpty(guid))
            return;

        string objectName = grid.ObjectName;
        await ShowDetails(grid, new GridDetailObjectEventArgs(new VelrinexObject(objectName, objectName, objectName, false), guid, false, false));
    }

    /// <summary>
    /// Whether the Lua script of this desktop page is running; the script's engine
    /// (DesktopLuaEngine) sets it when it takes the page.
    /// </summary>
    public bool IsScriptRunning { get; set; }

    /// <summary>
    /// The record table a viewer of this desktop files its PDF for, with the archive table the PDF
    /// goes to (VelrinexXPSViewer); without both the viewer saves through the plain PDF path.
    /// </summary>
    public IServerConnectorDataTable ServerConnectorDataTable { get; set; }

    public string ArchiveTableName { get; set; }

    /// <summary>
    /// Opens the list of objectName for choosing records (the BI report's record fields): the same
    /// selection list as ShowSelectionAsync.
    /// </summary>
    public Task SelectRecordsAsync(object selectRowTag, string objectName, Velrinex.Database.cFilter filter, string filterText, bool multiSelect)
        => ShowSelectionAsync(selectRowTag, objectName, filter, filterText, multiSelect);

    /// <summary>
    /// Runs work on this desktop page with its busy indicator shown; with endBusy the indicator
    /// is hidden again when the work ends, also when it fails.
    /// </summary>
    public async Task RunAsync(Func<Task> work, bool endBusy)
    {
        busyIndicator.IsBusy = true;
        try
        {
            await work();
        }
        finally
        {
            if (endBusy)
                busyIndicator.IsBusy = false;
        }
    }

    /// <summary>
    /// A page shown on the desktop (e.g. copying document settings) has the desktop's styles and
    /// template applied again when it takes the desktop.
    /// </summary>
    public void ApplyStyles()
    {
        ApplyTemplate();
        InvalidateVisual();
    }

    /// <summary>
    /// Measures and arranges the desktop again at once, so a page just placed on it shows in the
    /// current size.
    /// </summary>
    public void RefreshLayout()
    {
        InvalidateMeasure();
        UpdateLayout();
    }

    /// <summary>
    /// The client change chosen on the client settings page: the connector switches the session
    /// to the client (and records it for the user), then the desktop raises DoChangeClient so the
    /// main window reloads its panels under the new client.
    /// </summary>
    public async Task ChangeClient(string clientGuid, IServerConnector connector)
    {
        await connector.SwitchClient(clientGuid, true);
        FireChangeClient();
    }

    /// <summary>
    /// Hides the window shown over the desktop (the active window its own window owns); nothing
    /// happens when none is shown.
    /// </summary>
    public void HideCurrentWindow()
    {
        Window owner = Window.GetWindow(this);
        if (owner == null)
            return;

        foreach (Window window in owner.OwnedWindows)
        {
            if (window.IsActive)
            {
                window.Hide();
                return;
            }
        }
    }

    /// <summary>
    /// Does a menu method of the desktop by its name (a script's OpenApp): the method name is handed
    /// to the desktop's app start (StartAppAction, OnStartAppRequested) as the app to start; false
    /// when no app start is set on the desktop.
    /// </summary>
    public System.Threading.Tasks.Task<bool> doPopupMenuMethod(object sender, Velrinex.Forms.PopupMenuDoMethodEventArgs e)
    {
        bool started = StartAppAction != null;
        OnStartAppRequested(sender, new StartAppEventArgs(e.MethodName));
        return System.Threading.Tasks.Task.FromResult(started);
    }
}
