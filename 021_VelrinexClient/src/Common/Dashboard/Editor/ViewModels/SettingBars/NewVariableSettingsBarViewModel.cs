/*
 * Backs a settings bar for defining a new dashboard variable; nearly every property reads or
 * writes the DashboardVariableModel held in VariableModel, so the constructor assigns a fresh
 * model before anything else reads through it. Setting the field type, control type or selected
 * database object calls RefreshAdditionalControls, which recomputes whether the object selector
 * and selection box filter are shown. Setting the field type or the whole model also starts
 * GetAvailableFilters, which reloads the control type, default value and filter choices without
 * being awaited. Name and Caption are linked through a flag, and WriteToDatabase fills an empty
 * caption before persisting the model through the connector.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public class NewVariableSettingsBarViewModel : ModelBase
    {
        #region Fields

        private IServerConnector _connector;

        private IEnumerable<ControlTypeWrapper> _availableControlTypes;

        private IEnumerable<DefaultVariableValueWrapper> _availableDefaultValues;

        private DashboardVariableModel _variableModel;

        private IEnumerable<SettingObjectModel> _availableFilters;

        /// <summary>
        /// Created lazily by the SelectionBoxFilterViewModel getter and reused afterwards.
        /// </summary>
        private TileFieldFilterViewModel? _selectionBoxFilterViewModel;

        /// <summary>
        /// Starts false, so Name edits are copied into Caption; once true it is only set back to
        /// false by the constructor.
        /// </summary>
        private bool isUpdatingNameByCaption;

        private bool _isObjectSelectorVisible;

        private bool _isSelectionBoxFilterVisible;

        #endregion Fields

        #region Properties

        public bool IsObjectSelectorVisible
        {
            get
            {
                return _isObjectSelectorVisible;
            }
            set
            {
                // Hiding the object selector also hides the selection box filter, because that
                // filter only applies to a selected object.
                if (!value)
                {
                    IsSelectionBoxFilterVisible = false;
                }
                _isObjectSelectorVisible = value;
                OnPropertyChanged();
            }
        }

        public bool UseFilterTextAsValueVisibility
        {
            get
            {
                if (ControlType != null)
                {
                    // Only a TextBox control can use the filter text as its value, so every other
                    // control type and a null ControlType give false.
                    return ControlType.Type == Velrinex.Client.Controls.Dashboard.Enumerables.ControlType.TextBox;
                }
                return false;
            }
        }

        public bool IsSelectionBoxFilterVisible
        {
            get
            {
                return _isSelectionBoxFilterVisible;
            }
            set
            {
                _isSelectionBoxFilterVisible = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<FieldTypeWrapper> AvailableFieldTypes
        {
            get
            {
                return FieldTypeWrapper.AvailableFieldTypes;
            }
        }

        public IEnumerable<SettingObjectModel> AvailableFilters
        {
            get
            {
                return _availableFilters;
            }
            private set
            {
                _availableFilters = value;
                OnPropertyChanged();
            }
        }

        public object SelectedFilters
        {
            get
            {
                return VariableModel.SelectedFilters;
            }
            set
            {
                // Values that are not an ICollection, or a null VariableModel, are ignored;
                // otherwise only the SettingObjectModel items are copied into a new list on the
                // model.
                if (VariableModel != null && value is ICollection c)
                {
                    VariableModel.SelectedFilters = c.OfType<SettingObjectModel>().ToList();
                    OnPropertyChanged();
                }
            }
        }

        public FieldTypeWrapper FieldType
        {
            get
            {
                return VariableModel.FieldType;
            }
            set
            {
                VariableModel.FieldType = value;
                RefreshAdditionalControls();
                OnPropertyChanged();
                // The call is not awaited, so everything before its first await runs before this
                // setter returns: the control type and default value lists are refreshed at once,
                // while a Filter field type's filter list arrives later.
                GetAvailableFilters().ConfigureAwait(false);
            }
        }

        public IEnumerable<ControlTypeWrapper> AvailableControlTypes
        {
            get
            {
                return _availableControlTypes;
            }
            set
            {
                _availableControlTypes = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<DefaultVariableValueWrapper> AvailableDefaultValues
        {
            get
            {
                return _availableDefaultValues;
            }
            set
            {
                _availableDefaultValues = value;
                OnPropertyChanged();
            }
        }

        public DashboardVariableModel VariableModel
        {
            get
            {
                return _variableModel;
            }
            set
            {
                _variableModel = value;
                OnPropertyChanged();
                // The filter lists are reloaded before the visibility flags are recomputed for the
                // new model.
                GetAvailableFilters().ConfigureAwait(false);
                RefreshAdditionalControls();
            }
        }

        public cFilter SelectionBoxFilter
        {
            get
            {
                return VariableModel.SelectionBoxFilter;

            }
            set
            {
                VariableModel.SelectionBoxFilter = value;
                // Forwards the filter to the shared filter view model, creating that view model
                // first if it does not exist yet.
                SelectionBoxFilterViewModel.Filter = value;
                OnPropertyChanged();
            }
        }

        public TileFieldFilterViewModel SelectionBoxFilterViewModel
        {
            get
            {
                // Connector, DatabaseObjectGuid and the other values are captured only when this
                // object is first created; later changes reach it only through the
                // SelectionBoxFilter and SelectedDatabaseObject setters.
                var filterModel = _selectionBoxFilterViewModel ?? new TileFieldFilterViewModel() {Connector = Connector, Filter = SelectionBoxFilter, SelectedDatabaseObject = SelectedDatabaseObject, AcceptsNull = true, AutoApplying = true, DatabaseObjectGuid = DatabaseObjectGuid };
                _selectionBoxFilterViewModel = filterModel;
                return filterModel;
                
            }
        }

        public Velrinex.Database.cField DefaultDisplayField
        {
            get
            {
                return VariableModel.DefaultDisplayField;
            }
            set
            {
                VariableModel.DefaultDisplayField = value;
                OnPropertyChanged();
            }
        }

        public DefaultVariableValueWrapper DefaultValue
        {
            get { return VariableModel.DefaultValue; }
            set
            {
                VariableModel.DefaultValue = value;
                OnPropertyChanged();
            }
        }

        public ControlTypeWrapper ControlType
        {
            get
            {
                return VariableModel.ControlType;
            }
            set
            {
                VariableModel.ControlType = value;
                RefreshAdditionalControls();
                OnPropertyChanged();
                OnPropertyChanged(nameof(UseFilterTextAsValueVisibility));
            }
        }
        public bool UseFilterTextAsValue
        {
            get
            {
                return VariableModel.UseFilterTextAsValue;
            }
            set
            {
                VariableModel.UseFilterTextAsValue = value;
                OnPropertyChanged();
            }
        }

        public string DatabaseObjectGuid
        {
            get
            {
                return VariableModel.DatabaseObjectGuid;
            }
            set
            {
                VariableModel.DatabaseObjectGuid = value;
                OnPropertyChanged();
            }
        }

        public IServerConnector Connector
        {
            get
            {
                return _connector;
            }
            set
            {
                _connector = value;
                OnPropertyChanged();
            }
        }

        public string? SelectedDatabaseObjectName
        {
            get
            {
                var databaseObject = SelectedDatabaseObject;
                if (databaseObject == null)
                {
                    return null;
                }
                return databaseObject.Name;
            }
            set
            {
                // Builds a model that carries only the name and routes it through
                // SelectedDatabaseObject, so visibility and the filter view model are updated as
                // well.
                SelectedDatabaseObject = new DatabaseObjectModel() { Name = value};
                OnPropertyChanged();
            }
        }

        public DatabaseObjectModel? SelectedDatabaseObject
        {
            get
            {
                return VariableModel.SelectedDatabaseObject;
            }
            set
            {
                VariableModel.SelectedDatabaseObject = value;
                RefreshAdditionalControls();
                // The filter view model must see the new object so its field lists match the
                // object the variable now selects.
                SelectionBoxFilterViewModel.SelectedDatabaseObject = value;
                OnPropertyChanged();
                // The name is derived from the object, so bindings to it are notified as well.
                OnPropertyChanged(nameof(SelectedDatabaseObjectName));
            }
        }

        public string Name
        {
            get
            {
                return VariableModel.Name;
            }
            set
            {
                VariableModel.Name = value;
                OnPropertyChanged();
                // While the caption has not been given its own value, typing a name also sets the
                // caption: Name "Region" makes Caption "Region".
                if (!isUpdatingNameByCaption)
                {
                    Caption = value;
                }
            }
        }

        public string Caption
        {
            get
            {
               return VariableModel.Caption;
            }
            set
            {
                VariableModel.Caption = value;
                OnPropertyChanged();

                // A caption that differs from the name stops future Name edits from overwriting
                // it; setting Caption to "Sales region" while Name is "Region" sets the flag, and
                // setting it back to equal the name does not clear it.
                if (value != Name) { isUpdatingNameByCaption = true; }
            }
        }

        #endregion Properties

        #region Constructors

        public NewVariableSettingsBarViewModel()
        {
            // VariableModel is still null at this point, so this assignment leaves the model
            // unchanged.
            SelectedFilters = new System.Collections.ObjectModel.ObservableCollection<SettingObjectModel>();
            // Going through the property setter also loads the initial choice lists and visibility
            // flags for the empty model.
            VariableModel = new();
            isUpdatingNameByCaption = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Control types and default values depend only on the field type. Only the Filter field
        /// type needs stored filters, which are fetched from the server for the variable's database
        /// object; every other field type gets an empty list.
        /// </summary>
        private async Task GetAvailableFilters()
        {
            AvailableControlTypes = ControlTypeWrapper.AvailableFiledTypes(FieldType);
            AvailableDefaultValues = DefaultVariableValues.GetAvailableDefaultValuesForField((eFieldType)FieldType);
            if (FieldType != null && (eFieldType)FieldType == eFieldType.Filter)
            {
                // The GUID is first resolved to the name the connector uses to look up setting
                // objects.
                var connection = Connector.GetDatabaseObjectNameFromGUID(DatabaseObjectGuid);
                var settingObjects = await Connector.GetSettingObjectsAsync(connection, "SelectionBoxFilters", SettingType.FILTERS, false, false);
                // An entry is kept when its value is null, its JSON has no filter, or its filter
                // is not constant; only entries whose filter is constant are dropped.
                AvailableFilters = settingObjects.Where(af =>
                {
                    // The stored value is turned into a string and parsed as a JSON FilterWrapper.
                    var filterWrapper = af.Value == null ? null : JsonConvert.DeserializeObject<FilterWrapper>(af.Value.ToString());
                    if (filterWrapper?.Filter == null)
                    {
                        return true;
                    }
                    return !filterWrapper.Filter.IsConstant;
                }).ToList();
            }
            else
            {
                AvailableFilters = new List<SettingObjectModel>();
            }
        }

        public void RefreshAdditionalControls()
        {
            // For example, a SelectionBox control with an Object field type shows the object
            // selector, while a TextBox control or any other field type hides it; a null control
            // or field type also hides it.
            IsObjectSelectorVisible = ControlType != null && ControlType.Type == Velrinex.Client.Controls.Dashboard.Enumerables.ControlType.SelectionBox && FieldType != null && (eFieldType)FieldType == eFieldType.Object;
            // The filter box also needs a selected object, so choosing a SelectionBox for an
            // Object field shows only the selector until an object is picked.
            IsSelectionBoxFilterVisible = IsObjectSelectorVisible && SelectedDatabaseObject != null;
        }


        /// <summary>
        /// An empty or null Caption is replaced with Name before saving, going through the Caption
        /// setter so bindings are notified; the result is whatever the model's own write returns.
        /// </summary>
        internal async Task<bool> WriteToDatabase()
        {
            if (string.IsNullOrEmpty(Caption))
            {
                Caption = Name;
            }
            return await VariableModel.WriteToDatabase(Connector);
        }
        #endregion Methods
    }
}
