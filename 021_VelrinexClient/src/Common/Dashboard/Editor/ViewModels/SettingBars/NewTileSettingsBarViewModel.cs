/*
 * Backs the settings bar of the dashboard tile editor: it holds the tile being edited and builds
 * one sub-view-model per settings tab the first time that tab's property is read, giving each the
 * current TileModel and Connector. Setting TileModel recomputes which selectors (aggregation,
 * dashboard, list design) are visible. Sub-view-models report back through PropertyChanged events
 * whose PropertyName is the literal "PropertyChanged". Base settings trigger a tile type change,
 * database object settings push the chosen object into fields, filter and order-by, and any fields
 * change refreshes the additional settings. Sub-view-models are cached, so each keeps the model it
 * was built with; set TileModel, Connector and ParentObject before any tab property is read.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Factory;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
	public class NewTileSettingsBarViewModel : ModelBase
	{
		#region Members

		private TileFieldFilterViewModel? _filterViewModel;
		private BaseSettingsViewModel? _baseSettings;
		private AppearanceSettingsViewModel? _appearanceSettings;
		private KpiSettingsViewModel? _kpiSettings;
		private ReportSettingsViewModel? _reportSettings;
		private DatabaseObjectSettingsViewModel? _databaseObjectSettings;
		private AdditionalSettingsViewModel? _additionalSettings;
		private LuaSettingsViewModel? _luaSettings;
		private FieldsSettingsViewModel? _fieldsSettings;
		private OrderBySettingsViewModel? _orderBySettings;
		private ListSettingsViewModel? _listSettings;
		private WebPortalSettingsViewModel? _webPortalSettings;
		private bool _listDesignSelecterVisible;
		private bool _dashboardSelecterVisible;
		private bool _editMode;
		private object? _selectedField;
		private bool _aggregationVisible;
		private int _tabControlSelectedIndex;
		private DXTabItem? _tabControlSelectedItem;
		private IServerConnector? _connector;
		private TileModel? _tileModel;
		private IParent? _parentObject;

		#endregion

		/// <summary>
		/// Sets the starting visibility for a tile with no type yet: dashboard and list design
		/// selectors hidden, aggregation shown, first tab selected. Assigning TileModel later
		/// overrides these flags through SelectedTypesVisible.
		/// </summary>
		public NewTileSettingsBarViewModel()
		{
			DashboardSelecterVisible = false;
			ListDesignSelecterVisible = false;
			AggregationVisible = true;
			TabControlSelectedIndex = 0;
		}

		#region Properties

		public TileFieldFilterViewModel? FilterViewModel
		{
			get
			{
				TileModel?
					m = TileModel;
				// The type check comes before the cache check, so a filter view model already
				// built is not returned while TileModel is not queryable. It is returned again
				// once a queryable tile is set.
				if (m is not QueryableTileModel q) return null;
				if (_filterViewModel != null) return _filterViewModel;
				// The connector comes from ParentObject rather than from this class's Connector,
				// so ParentObject must be set before the first read.
				_filterViewModel = new TileFieldFilterViewModel
				{
					Connector = ParentObject.Connector,
					SelectedDatabaseObject = q.SelectedDatabaseObject,
					Filter = q.Filter,
					EditMode = EditMode,
					CanConvertToLua = true
				};
				// The handler writes back into q, the queryable tile captured on first access. It
				// keeps writing there even if TileModel is later replaced.
				_filterViewModel.PropertyChanged += (s, e) =>
				{
					if (e.PropertyName != "PropertyChanged") return;
					q.Filter = _filterViewModel.Filter;
				};
				return _filterViewModel;
			}
		}

		public BaseSettingsViewModel? BaseSettingsViewModel
		{
			get
			{
				if (_baseSettings != null) return _baseSettings;
				_baseSettings = new BaseSettingsViewModel
				{
					TileModel = TileModel,
					Connector = Connector
				};
				// The subscription here is what makes a change in base settings trigger
				// ChangeTileType.
				_baseSettings.PropertyChanged += BaseSettingsViewModel_OnPropertyChanged;
				return _baseSettings;
			}
		}

		public WebPortalSettingsViewModel WebPortalSettingsViewModel
		{
			get
			{
				WebPortalSettingsViewModel? t = _webPortalSettings;
				if (t != null) return t;
				WebPortalSettingsViewModel webPortalSettings = _webPortalSettings = new WebPortalSettingsViewModel
				{
					TileModel = TileModel
				};
				return webPortalSettings;
			}
		}

		public AppearanceSettingsViewModel AppearanceSettingsViewModel
		{
			get
			{
				AppearanceSettingsViewModel? t = _appearanceSettings;
				if (t != null) return t;
				AppearanceSettingsViewModel appearanceSettings = _appearanceSettings = new AppearanceSettingsViewModel()
					{ TileModel = TileModel };
				return appearanceSettings;
			}
		}

		public KpiSettingsViewModel KpiSettingsViewModel
		{
			get
			{
				KpiSettingsViewModel? t = _kpiSettings;
				if (t != null) return t;
				KpiSettingsViewModel kpiSettings = _kpiSettings = new KpiSettingsViewModel
				{
					Connector = Connector,
					TileModel = TileModel is KpiModel kpiModel ? kpiModel : new KpiModel()
				};
				return kpiSettings;
			}
		}

		public ReportSettingsViewModel? ReportSettingsViewModel
		{
			get
			{
				if (_reportSettings != null) return _reportSettings;
				_reportSettings = new ReportSettingsViewModel
				{
					ParentObject = ParentObject,
					EditMode = EditMode
				};

				return _reportSettings;
			}
		}

		public DatabaseObjectSettingsViewModel? DatabaseObjectSettingsViewModel
		{
			get
			{
				if (_databaseObjectSettings != null) return _databaseObjectSettings;
				_databaseObjectSettings = new DatabaseObjectSettingsViewModel
				{
					Connector = Connector,
					TileModel = TileModel is QueryableTileModel m
						? m
						: new BarChartModel()
				};
				// Lets a change of database object be pushed into the fields, filter and order-by
				// settings.
				_databaseObjectSettings.PropertyChanged += DatabaseObjectSettingsViewModel_PropertyChanged;
				return _databaseObjectSettings;
			}
		}

		public AdditionalSettingsViewModel AdditionalSettingsViewModel
		{
			get
			{
				AdditionalSettingsViewModel? t = _additionalSettings;
				if (t != null) return t;
				AdditionalSettingsViewModel additionalSettings = _additionalSettings = new AdditionalSettingsViewModel
				{
					Connector = Connector,
					TileModel = TileModel is QueryableTileModel m
						? m
						: new BarChartModel()
				};
				return additionalSettings;
			}
		}

		public LuaSettingsViewModel LuaSettingsViewModel
		{
			get
			{
				LuaSettingsViewModel? t = _luaSettings;
				if (t != null) return t;
				LuaSettingsViewModel luaSettings = _luaSettings = new LuaSettingsViewModel()
					{ TileModel = TileModel };
				return luaSettings;
			}
		}

		public FieldsSettingsViewModel? FieldsSettingsViewModel
		{
			get
			{
				if (_fieldsSettings != null) return _fieldsSettings;
				_fieldsSettings = new FieldsSettingsViewModel
				{
					Connector = Connector,
					TileModel = TileModel is QueryableTileModel m
						? m
						: new BarChartModel()
				};
				// Any change in field settings refreshes the additional settings' field list.
				_fieldsSettings.PropertyChanged += FieldsSettingsViewModel_PropertyChanged;
				return _fieldsSettings;
			}
		}

		public OrderBySettingsViewModel? OrderBySettingsViewModel
		{
			get
			{
				OrderBySettingsViewModel? t = _orderBySettings;
				if (t != null) return t;
				OrderBySettingsViewModel orderBySettings = _orderBySettings = new OrderBySettingsViewModel
				{
					Connector = Connector,
					TileModel = TileModel is QueryableTileModel m
						? m
						: new BarChartModel()
				};
				return orderBySettings;
			}
		}

		public ListSettingsViewModel? ListSettingsViewModel
		{
			get
			{
				ListSettingsViewModel? t = _listSettings;
				if (t != null) return t;
				ListSettingsViewModel listSettings = _listSettings = new ListSettingsViewModel
				{
					EditMode = EditMode,
					ParentObject = ParentObject,
					TileModel = TileModel is ListModel model ? model : null
				};
				return listSettings;
			}
		}

		public IParent? ParentObject
		{
			get => _parentObject;
			set
			{
				_parentObject = value;
				OnPropertyChanged();
			}
		}

		public TileModel? TileModel
		{
			get => _tileModel;
			set
			{
				_tileModel = value;
				OnPropertyChanged();
				// Every assignment, including the one in ChangeTileType, recomputes the selector
				// flags for the new tile's type.
				SelectedTypesVisible();
			}
		}

		public bool EditMode
		{
			get => _editMode;
			set
			{
				_editMode = value;
				OnPropertyChanged();
			}
		}

		public bool ListDesignSelecterVisible
		{
			get => _listDesignSelecterVisible;
			set
			{
				_listDesignSelecterVisible = value;
				OnPropertyChanged();
			}
		}

		public bool DashboardSelecterVisible
		{
			get => _dashboardSelecterVisible;
			set
			{
				_dashboardSelecterVisible = value;
				OnPropertyChanged();
			}
		}

		public object? SelectedField
		{
			get => _selectedField;
			set
			{
				_selectedField = value;
				OnPropertyChanged();
			}
		}

		public bool AggregationVisible
		{
			get => _aggregationVisible;
			set
			{
				_aggregationVisible = value;
				OnPropertyChanged();
			}
		}

		public int TabControlSelectedIndex
		{
			get => _tabControlSelectedIndex;
			set
			{
				_tabControlSelectedIndex = value;
				OnPropertyChanged();
			}
		}

		public DXTabItem? TabControlSelectedItem
		{
			get => _tabControlSelectedItem;
			set
			{
				_tabControlSelectedItem = value;
				OnPropertyChanged();
			}
		}

		public IServerConnector? Connector
		{
			get => _connector;
			set
			{
				_connector = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Available colours for background selection
		/// </summary>
		public IEnumerable<ColorWrapper> AvailableColors => ColorWrapper.GetAvailableTileBackgrounds();

		/// <summary>
		/// Current background colour
		/// </summary>
		public ColorWrapper? BackgroundColor
		{
			// Reads and writes go straight through to TileModel, so the tile must be set before
			// these are bound.
			get => TileModel.BackgroundColor;
			set
			{
				TileModel.BackgroundColor = value;
				OnPropertyChanged();
			}
		}

		public string Path
		{
			get => TileModel.Path;
			set
			{
				TileModel.Path = value;
				OnPropertyChanged();
			}
		}

		#endregion Properties

		#region Functions

		/// <summary>
		/// Raised only through OnBackToMainMenu.
		/// </summary>
		public event RoutedEventHandler? BackToMainMenu;

		protected virtual void OnBackToMainMenu(RoutedEventArgs e)
		{
			BackToMainMenu?.Invoke(this, e);
		}

		/// <summary>
		/// Queryable tiles show aggregation, hide the dashboard selector, and show the list design
		/// selector only if they implement ITileWithListDesign. A KpiModel hides aggregation, and a
		/// ListModel keeps it on. Tiles that are not queryable hide both list design and
		/// aggregation, and the dashboard selector shows only for a DashboardTileModel.
		/// </summary>
		private void SelectedTypesVisible()
		{
			if (TileModel is QueryableTileModel)
			{
				AggregationVisible = true;
				DashboardSelecterVisible = false;
				ListDesignSelecterVisible = (TileModel is ITileWithListDesign);
				if (TileModel is KpiModel) AggregationVisible = false;
				if (TileModel is ListModel) AggregationVisible = true;
			}
			else
			{
				ListDesignSelecterVisible = false;
				AggregationVisible = false;
				DashboardSelecterVisible = (TileModel is DashboardTileModel);
			}
		}

		internal async Task<bool> WriteToDatabase()
		{
			// Saves through the tile's own WriteToDatabase using this view model's Connector.
			return await TileModel.WriteToDatabase(Connector, false);
		}

		private void ChangeTileType()
		{
			// The factory builds a model for the current TileType from the existing model.
			// Sub-view-models already cached still keep the previous model.
			TileModel = TileModelFactory.CreateTileModel((TileType)TileModel.TileType, TileModel);
			SelectedTypesVisible();
		}

		/// <summary>
		/// Changes the selected tab to the 'Additional' settings
		/// </summary>
		public void SelectAdditionalSettingsTab()
		{
			// Walks the DXTabControl that owns the selected tab and selects every tab whose Header
			// equals the window name of a fresh AdditionalSettingsViewModel.
			// TabControlSelectedItem must already be set and belong to a DXTabControl whose items
			// are DXTabItems.
			foreach (var item in (TabControlSelectedItem.Parent as DXTabControl).Items)
			{
				var t = item as DXTabItem;
				if (!Equals(t.Header, new AdditionalSettingsViewModel().WindowName)) continue;
				t.IsSelected = true;
			}
		}

		#endregion

		#region FunctionsOverwriteSettings

		private void BaseSettingsViewModel_OnPropertyChanged(object? s, PropertyChangedEventArgs a)
		{
			// Only the literal "PropertyChanged" name counts as a type change. Other property
			// notifications from base settings are ignored.
			if (a.PropertyName != "PropertyChanged") return;
			ChangeTileType();
		}

		private void DatabaseObjectSettingsViewModel_PropertyChanged(object? s, PropertyChangedEventArgs a)
		{
			if (a.PropertyName != "PropertyChanged") return;
			// Reading these properties creates the fields, filter and order-by view models if
			// needed, so all three receive the same selected database object.
			FieldsSettingsViewModel.SelectedDatabaseObject = _databaseObjectSettings.SelectedDatabaseObject;
			FilterViewModel.SelectedDatabaseObject = _databaseObjectSettings.SelectedDatabaseObject;
			OrderBySettingsViewModel.DatabaseObject = _databaseObjectSettings.SelectedDatabaseObject;
		}

		private void FieldsSettingsViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs a)
		{
			// No property name is checked, so every notification from the fields settings triggers
			// a refresh.
			AdditionalSettingsViewModel.RefreshFields();
		}

		#endregion
	}
}
