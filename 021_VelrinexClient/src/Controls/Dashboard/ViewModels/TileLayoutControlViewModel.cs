using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.ViewModels;

public partial class TileLayoutControlViewModel : ModelBase
{
    private static readonly Type ViewModelType = typeof(TileLayoutControlViewModel);

    public const bool IsMac =
#if MAC
		true;
#else
        false;
#endif

    private bool manualTileRefreshEnabled;
    private IParent hostParent;
    private readonly DelayHelper delayHelper = new DelayHelper();
    private System.Windows.RoutedEventHandler layoutChangeHandler;

    public Action DashboardNavigationTileClicked;
    public Action DashboardLayoutLoading;
    public Action DashboardLayoutLoaded;
    public Action DashboardModelLoaded;

    private string filterQuery;
    private IServerConnector serverConnector;
    private DashboardModel currentDashboard;
    private string dashboardTitle;
    private ObservableCollection<TileControlViewModel> tileCollection;
    private bool showVariableSettings;
    private ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel> _variables;
    private ObservableCollection<DashboardVariableWithValueViewModel> visibleVariables;
    private int tileSpacing;
    private int layerGap;
    private bool allowGroupHeaderEdit;
    private bool allowMoving;
    private readonly ObservableCollection<TileControlViewModel> tiles;
    private static readonly object syncRoot = new object();
    private readonly List<string> excludedNames;
    private GenericFlag<bool> loadingFlag;
    private string filterText;
    private bool isReloading;

    #region Events From xaml.cs

    public event System.Windows.RoutedEventHandler ReloadLayoutFinished;

    #endregion

    #region Fields

    public bool AllowItemMoving
    {
        get => allowMoving;
        set
        {
            allowMoving = value;
            this.OnPropertyChanged(nameof(AllowItemMoving));
        }
    }

    public bool AllowGroupHeaderEditing
    {
        get => allowGroupHeaderEdit;
        set
        {
            allowGroupHeaderEdit = value;

            this.OnPropertyChanged(nameof(AllowGroupHeaderEditing));

            foreach (var tile in this.Tiles)
            {
                tile.AllowGroupHeaderEditing = value;
            }
        }
    }

    public int LayerSpace
    {
        get => layerGap;
        set
        {
            this.layerGap = value;
            this.OnPropertyChanged(nameof(LayerSpace));
        }
    }

    public int ItemSpace
    {
        get => tileSpacing;
        set
        {
            this.tileSpacing = value;
            this.OnPropertyChanged(nameof(ItemSpace));
        }
    }


    public bool ManualTileRefresh
    {
        get => manualTileRefreshEnabled;
        set
        {
            manualTileRefreshEnabled = value;
        }
    }

    public IParent ParentObject
    {
        get => hostParent;
        set
        {
            hostParent = value;
        }
    }

    public string FilterText
    {
        get => filterQuery;
        set
        {
            filterQuery = value;
            OnPropertyChanged(nameof(FilterText));
            UpdateFilter();
        }
    }

    public IServerConnector Connector
    {
        get => serverConnector;
        set
        {
            serverConnector = value;
            this.OnPropertyChanged(nameof(Connector));
        }
    }

    public DashboardModel DashboardModel => currentDashboard;

    /// <summary>
    /// Takes over a loaded dashboard. Its variables (VariableNamesWithValues) and tiles (TileNames)
    /// are built by ReloadLayout, which ApplyDashboard runs next.
    /// </summary>
    public Task SetDashboardModel(DashboardModel? value)
    {
        currentDashboard = value;
        this.OnPropertyChanged(nameof(DashboardModel));

        // set rights for tiles
        foreach (var tileControlViewModel in this.Tiles)
        {
            tileControlViewModel.ItemIsMoveable = this.AllowItemMoving;
        }

        this.DashboardModelLoaded?.Invoke();
        return Task.CompletedTask;
    }

    public string DashboardName
    {
        get => dashboardTitle;
    }

    /// <summary>
    /// Names the dashboard to show: the dashboard stored under that name is loaded and applied.
    /// </summary>
    public async Task SetDashboardName(string? value)
    {
        await UpdateDashboardTitle(value);
    }

    private async Task UpdateDashboardTitle(string value)
    {
        // Equal titles skip both the notification and the reload.
        if (dashboardTitle == value) return;
        dashboardTitle = value;
        OnPropertyChanged("DashboardTitle");

        try
        {
            // Load:
            DashboardModel? dashboard = DashboardName == "Default"
                ? await DashboardModel.GetDefaultDashboardModelForUser(Connector)
                : await DashboardModel.LoadDashboard(Connector, DashboardName);
            // The default loader may return null; for the default key a second lookup by key is
            // tried before giving up.
            if (dashboard == null && DashboardName == "Default")
                dashboard = await DashboardModel.LoadDashboard(Connector, DashboardName);
            // No dashboard found by either path leaves the current one applied and the new title
            // already set.
            if (dashboard == null) return;

            // Apply:
            if (DashboardName == "Default")
                dashboard.DashboardName = "Default";
            await ApplyDashboard(dashboard);
        }
        catch (Exception ex)
        {
            this.LogException(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, "UpdateDashboardTitle");
        }
    }
    
    /// <summary>
    /// Puts a loaded dashboard in place (variables, filter) and rebuilds its tiles with their
    /// data.
    /// </summary>
    private async Task ApplyDashboard(DashboardModel dashboard)
    {
        await SetDashboardModel(dashboard);
        await ReloadLayout(true);
    }

    public ObservableCollection<TileControlViewModel> Tiles
    {
        get
        {
            return tileCollection;
        }
        private set
        {
            tileCollection = value;
            this.OnPropertyChanged(nameof(Tiles));
        }
    }

    public bool VariableSettingsVisible
    {
        get => showVariableSettings;
        set
        {
            showVariableSettings = value;
            this.OnPropertyChanged(nameof(VariableSettingsVisible));
        }
    }

    public ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel> Variables
    {
        get => _variables;
        private set
        {
            _variables = value;
            this.OnPropertyChanged(nameof(Variables));
        }
    }

    public ObservableCollection<DashboardVariableWithValueViewModel> DisplayedVariables
    {
        get => visibleVariables;
        set
        {
            visibleVariables = value;
            this.OnPropertyChanged(nameof(DisplayedVariables));
        }
    }

    private bool hasDisplayedVariables;

    /// <summary>
    /// True while at least one variable is shown above the tiles.
    /// </summary>
    public bool HasDisplayedVariables
    {
        get => hasDisplayedVariables;
        set
        {
            hasDisplayedVariables = value;
            this.OnPropertyChanged(nameof(HasDisplayedVariables));
        }
    }

    #endregion

    /// <summary>
    /// The variables used by the dashboard's tiles; emptied when the layout is rebuilt.
    /// </summary>
    public ObservableCollection<Models.Wrappers.UsedVariableModel> UsedVariables { get; } =
        new ObservableCollection<Models.Wrappers.UsedVariableModel>();

    private DelayHelper GetDelayHelper()
    {
        return delayHelper;
    }

    public TileLayoutControlViewModel()
    {
        this.DisplayedVariables = new ObservableCollection<DashboardVariableWithValueViewModel>();
        this.excludedNames = new List<string>();
        this.tiles = new ObservableCollection<TileControlViewModel>();
        this.tiles.CollectionChanged += OnTilesCollectionChanged;
        this.Variables = new ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel>();
        this.Variables.CollectionChanged += OnVariablesChanged;
        this.Variables.VariableChanged += OnVariablesChanged;
        this.Tiles = new ObservableCollection<TileControlViewModel>();
        this.Tiles.CollectionChanged += TilesOnCollectionChanged;
        this.VariableSettingsVisible = false;
    }

    #region View state

    /// <summary>
    /// Tells the view that the tiles have been refreshed.
    /// </summary>
    private void OnTilesRefreshed()
    {
        RefreshFinished?.Invoke(this, new System.Windows.RoutedEventArgs());
    }

    /// <summary>
    /// Registers a variable a tile uses: one not known yet goes into UsedVariables and is added
    /// (with no value) to the dashboard's variables.
    /// </summary>
    private async Task AddUsedVariable(Models.Wrappers.UsedVariableModel variable)
    {
        if (variable == null || UsedVariables.Any(u => u.VariableName == variable.VariableName))
            return;

        UsedVariables.Add(variable);
        await addVariable(variable.VariableName, null);
    }

    /// <summary>
    /// Registers every variable of a tile's list, in order.
    /// </summary>
    private async Task AddUsedVariables(IEnumerable<Models.Wrappers.UsedVariableModel> variables)
    {
        foreach (var variable in variables.ToList())
            await AddUsedVariable(variable);
    }

    /// <summary>
    /// Makes sure a dashboard model is there, so tiles and variables can be written into it
    /// before it is saved.
    /// </summary>
    private Task EnsureDashboardModel()
    {
        currentDashboard ??= new DashboardModel();
        return Task.CompletedTask;
    }

    /// <summary>
    /// The view models of all tiles that query their data from the server.
    /// </summary>
    private IEnumerable<Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.QueryableTileViewModel> AllQueryableTiles =>
        tiles.Select(t => t.TileViewModel).OfType<Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.QueryableTileViewModel>().ToList();

    private bool isEditMode;
    private bool isDesignMode;

    /// <summary>
    /// Raised when a refresh of the tiles starts and when it has ended, so the desktop can show
    /// its refresh indicator meanwhile.
    /// </summary>
    public event System.Windows.RoutedEventHandler RefreshStarted;
    public event System.Windows.RoutedEventHandler RefreshFinished;

    /// <summary>
    /// True while the dashboard is edited in the settings bar.
    /// </summary>
    public bool IsEditMode
    {
        get => isEditMode;
        set
        {
            isEditMode = value;
            this.OnPropertyChanged(nameof(IsEditMode));
        }
    }

    /// <summary>
    /// True while the layout of the tiles can be designed (moved, resized).
    /// </summary>
    public bool DesignMode
    {
        get => isDesignMode;
        set
        {
            isDesignMode = value;
            this.OnPropertyChanged(nameof(DesignMode));
        }
    }

    /// <summary>
    /// Called when the dashboard becomes the active view again: the refreshable tiles that
    /// missed a timer tick while the dashboard was inactive refresh now.
    /// </summary>
    public async Task Activate()
    {
        foreach (var refreshableTile in tiles.Select(t => t.TileViewModel)
                     .OfType<Velrinex.Client.Controls.Dashboard.ViewModels.Tiles.RefreshableTileViewModel>().ToList())
        {
            await refreshableTile.RestartRefresh();
        }
    }

    #endregion

    /// <summary>
    /// True once the tiles of the dashboard have been built: the loading flag of ReloadLayout is
    /// disposed (set to true) at the end of its tile loop. Tiles added before that come from the
    /// stored dashboard and are not saved again.
    /// </summary>
    private bool IsLoaded => loadingFlag != null && loadingFlag.Value;

    /// <summary>
    /// A tile's group and row start are part of the stored dashboard (AddTile writes them with
    /// the tile name), so a change of either on a loaded layout saves the dashboard again.
    /// </summary>
    private async void TileControlViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (!IsLoaded || isReloading)
            return;

        if (e.PropertyName != nameof(TileControlViewModel.GroupHeader)
            && e.PropertyName != nameof(TileControlViewModel.IsFlowBreak))
            return;

        try
        {
            await AddTile();
        }
        catch (Exception ex)
        {
            this.LogException(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, nameof(TileControlViewModelOnPropertyChanged));
        }
    }

    #region EventFromTile

    public event System.Windows.RoutedEventHandler TileEdit;
    public event System.Windows.RoutedEventHandler CollapseBackButton;

    #endregion
}
