using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public partial class TileFieldFilterViewModel : ModelBase
{
    #region Private fields

    private bool enableOnlyDefaultVariables;
    private IEnumerable<VariableModel>? localVariables;
    /// <summary>
    /// This is readonly, so views bound to TreeViewRows keep the same collection instance. TreeViewRows
    /// change by adding and removing, never by replacing the collection.
    /// </summary>
    private readonly ObservableCollection<TreeViewRowViewModel> treeViewRows = new();
    private string _databaseObjectGuid;
    private cFilter _filter;
    private cFilter? newFilter;
    private IServerConnector connector;
    private string filterName;
    private bool editFilter;
    private bool treeViewForFields;
    private DatabaseObjectModel _selectedDatabaseObject;
    private object? currentSelectedItem;
    private IEnumerable<TileFieldModel> availableFields;

    #endregion

    #region Public properties

        public bool EnableOnlyDefaultVariables
    {
        get => enableOnlyDefaultVariables;
        set
        {
            enableOnlyDefaultVariables = value;
        }
    }

    private RelayCommand newGroupOperatorItemCommand;
    private RelayCommand applyFilterCommand;
    private RelayCommand newFieldItemCommand;
    private RelayCommand newSubfilterCommand;
    private RelayCommand deleteRowItemCommand;

    /// <summary>
    /// The command is created on first access and the same instance is returned afterwards, so
    /// bindings always hold one command per action. It can always execute.
    /// </summary>
    public RelayCommand ApplyFilterCommand => applyFilterCommand ??= new RelayCommand(ApplyFilter, () => true);
    public RelayCommand NewGroupOperatorItemCommand => newGroupOperatorItemCommand ??= new RelayCommand(InsertSubfilterAfterSelection, () => true);
    public RelayCommand NewFieldItemCommand => newFieldItemCommand ??= new RelayCommand(NewFieldItemClicked, () => true);
    public RelayCommand NewSubfilterCommand => newSubfilterCommand ??= new RelayCommand(NewSubfilterClicked, () => true);
    /// <summary>
    /// Deleting is only enabled while IsRowSelected returns true. Other commands have no such
    /// guard.
    /// </summary>
    public RelayCommand DeleteRowItemCommand => deleteRowItemCommand ??= new RelayCommand(RemoveSelectedGroup, IsRowSelected);
    
    /// <summary>
    ///     Filter
    /// </summary>
    public string FilterName
    {
        get => filterName;
        set
        {
            filterName = value;
            OnPropertyChanged(nameof(TileFieldFilterViewModel.FilterName));
        }
    }

    /// <summary>
    ///     Determines if a filter is being edited
    /// </summary>
    public bool EditFilter
    {
        get => editFilter;
        set
        {
            editFilter = value;
            OnPropertyChanged(nameof(TileFieldFilterViewModel.EditFilter));
        }
    }

    /// <summary>
    ///     Determines if we use a tree view for the fields or the old combobox one.
    /// </summary>
    public bool TreeViewForFields
    {
        get => treeViewForFields;
        set
        {
            treeViewForFields = value;
            OnPropertyChanged(nameof(TileFieldFilterViewModel.TreeViewForFields));
        }
    }

    public DatabaseObjectModel SelectedDatabaseObject
    {
        get => _selectedDatabaseObject;
        set
        {
            _selectedDatabaseObject = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///     Connection instance for communication with the server.
    /// </summary>
    public IServerConnector Connector
    {
        get => connector;
        set
        {
            connector = value;
            OnPropertyChanged();
        }
    }

    #endregion

    #region Intern methods
    
    /// <summary>
    /// Get all variables as the default variables as well as all local variables
    /// </summary>
    public async Task<IEnumerable<DashboardVariableModel>> GetAllVariables() 
    {
        // The guid is parsed only when EnableOnlyDefaultVariables is true, and then it is passed
        // as the scope. Otherwise null is passed. new Guid throws if DatabaseObjectGuid is null or
        // not a valid guid string.
        return await DashboardVariableModel.GetAllVariables(Connector, EnableOnlyDefaultVariables ? new Guid(DatabaseObjectGuid).ToString() : null);
    }
    
    /// <summary>
    /// Local Variables that are currently relevant and can be Accessed
    /// </summary>
    public IEnumerable<VariableModel>? LocalVariables
    {
        get => localVariables;
        set => localVariables = value;
    }

    public object? CurrentSelectedItem
    {
        get => currentSelectedItem;
        set
        {
            currentSelectedItem = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// List that contains the view model rows of the tree view.
    /// It displays the hierarchy of our filter.
    /// </summary>
    public ObservableCollection<TreeViewRowViewModel> TreeViewRows => treeViewRows;

    /// <summary>
    /// The filter instance
    /// </summary>
    public cFilter Filter
    {
        get => _filter;
        set
        {
            _filter = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    ///     The newly created filter.
    /// </summary>
    public cFilter? NewFilter => newFilter;

    /// <summary>
    ///     Executes when a new filter is set.
    /// </summary>
    /// <param name="value">New Filter</param>
    public async Task SetNewFilter(cFilter value)
    {
        // The field is stored before NewFilterChanged runs, so anything reacting to the change
        // already sees the new value through NewFilter.
        newFilter = value;
        await NewFilterChanged();
    }
    
    public IEnumerable<TileFieldModel> AvailableFields
    {
        get => availableFields;
        set
        {
            availableFields = value;
            OnPropertyChanged();
        }
    }
    
    /// <summary>
    /// The guid of the database object that this dashboard references.
    /// </summary>
    public string DatabaseObjectGuid
    {
        get => _databaseObjectGuid;
        set
        {
            _databaseObjectGuid = value;
        }
    }

    #endregion
    /// <summary>
    ///     constructor
    /// </summary>
    public TileFieldFilterViewModel()
    {
        OnPropertyChanged();
        OnPropertyChanged();
        FilterName = string.Empty;
        AvailableFields = new ObservableCollection<TileFieldModel>();
        OnPropertyChanged();
    }
    /// <summary>
    ///     Executes when a new filter is being set.
    /// </summary>
    private async Task NewFilterChanged()
    {
        // This work runs on a thread-pool thread, so the notifications it raises do not come from
        // the caller's thread.
        await Task.Run(() =>
        {
            OnPropertyChanged();
            // Subfilter rows are given the selected database object only while a filter is being
            // edited.
            if (EditFilter)
            {
                {
                    foreach (var row in TreeViewRows.OfType<TreeViewSubfilterViewModel>())
                    {

                        row.SelectedDatabaseObject = SelectedDatabaseObject;
                    }
                }
            }
            OnPropertyChanged(nameof(TileFieldFilterViewModel.TreeViewRows));
        });
    }

    /// <summary>
    ///     Applies the filter. Converts the complete tree into a cFilter instance
    /// </summary>
    public void ApplyFilter()
    {
        // The whole tree is converted first. The subfilter rows are then pointed at the current
        // database object.
        var filter = new TreeViewGroupToCFilterConverter(this.TreeViewRows).Filter;
        foreach (var row in this.TreeViewRows.OfType<TreeViewSubfilterViewModel>())
        {
            row.SelectedDatabaseObject = _selectedDatabaseObject;
        }

        // If a Filter already exists, its comparison list is replaced in place, so holders of that
        // instance see the new comparisons. When the converted filter or its comparisons are null,
        // the existing Filter is left unchanged.
        if (Filter != null)
        {
            if (filter?.Comparisons != null)
            {
                Filter.Comparisons.Clear();
                Filter.Comparisons.AddRange(filter.Comparisons);
                OnPropertyChanged(nameof(TileFieldFilterViewModel.Filter));
            }
        }
        else
        {
            // When there is no Filter yet, the converted result is assigned as is, even if it is
            // null.
            Filter = filter;
        }
    }
    
    /// <summary>
    /// Method that executes when the filter control is loaded.
    /// </summary>
    public async void OnLoaded()
    {
        OnPropertyChanged();
    }

    private bool _editMode;

    /// <summary>
    /// True when the filter of a tile that is stored already is edited.
    /// </summary>
    public bool EditMode
    {
        get => _editMode;
        set
        {
            _editMode = value;
            OnPropertyChanged(nameof(EditMode));
        }
    }

    private bool _canConvertToLua;

    /// <summary>
    /// Whether the filter may be turned into a Lua script.
    /// </summary>
    public bool CanConvertToLua
    {
        get => _canConvertToLua;
        set
        {
            _canConvertToLua = value;
            OnPropertyChanged(nameof(CanConvertToLua));
        }
    }

    private bool _settingMode;

    /// <summary>
    /// True when the filter is edited as a setting of another editor (e.g. a KPI threshold).
    /// </summary>
    public bool SettingMode
    {
        get => _settingMode;
        set
        {
            _settingMode = value;
            OnPropertyChanged(nameof(SettingMode));
        }
    }

    private bool _allowDynamicValues;

    /// <summary>
    /// Whether dashboard variables may stand as values in the filter.
    /// </summary>
    public bool AllowDynamicValues
    {
        get => _allowDynamicValues;
        set
        {
            _allowDynamicValues = value;
            OnPropertyChanged(nameof(AllowDynamicValues));
        }
    }

    private bool _acceptsNull;

    /// <summary>
    /// Whether a comparison of the filter may be left without a value (e.g. the selection box
    /// filter of a variable).
    /// </summary>
    public bool AcceptsNull
    {
        get => _acceptsNull;
        set
        {
            _acceptsNull = value;
            OnPropertyChanged(nameof(AcceptsNull));
        }
    }

    private bool _autoApplying;

    /// <summary>
    /// Whether the owner takes the filter over on every change instead of on an explicit apply.
    /// </summary>
    public bool AutoApplying
    {
        get => _autoApplying;
        set
        {
            _autoApplying = value;
            OnPropertyChanged(nameof(AutoApplying));
        }
    }

    private bool _isEnabled = true;

    /// <summary>
    /// Whether the filter editor can be used at all.
    /// </summary>
    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            OnPropertyChanged(nameof(IsEnabled));
        }
    }

    private bool _readOnlyCaption;

    /// <summary>
    /// Whether the filter's name cannot be edited.
    /// </summary>
    public bool ReadOnlyCaption
    {
        get => _readOnlyCaption;
        set
        {
            _readOnlyCaption = value;
            OnPropertyChanged(nameof(ReadOnlyCaption));
        }
    }

    private bool _fieldValuesReadOnly;

    /// <summary>
    /// Whether the comparison values cannot be edited (only fields and criteria).
    /// </summary>
    public bool FieldValuesReadOnly
    {
        get => _fieldValuesReadOnly;
        set
        {
            _fieldValuesReadOnly = value;
            OnPropertyChanged(nameof(FieldValuesReadOnly));
        }
    }
}
