/*
 * Backs the settings bar of a list tile by wrapping a ListModel: most properties read and write
 * straight through to that model and raise change notifications. Selected database fields are
 * shown through a lazily built collection of field view models whose changes are written back to
 * the model. Commands add or remove fields, or load column information from SQL or Lua text and
 * merge it with the field settings stored before, setting an icon flag for the result.
 * ParentObject must be set before TileModel, because the TileModel setter reads Connector through
 * it. Nearly every other member dereferences TileModel or the filter it creates, so TileModel must
 * be set before them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Controls.Dashboard.Factory;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public class ListSettingsViewModel : ModelBase
{
	/// <summary>
	/// Stays null until a SQL load runs; it becomes false for empty text or a failed load and true
	/// after a successful one.
	/// </summary>
	private bool? sqlIcon;
	private bool? luaIcon;
	private object selectedField;
	private bool editFilter;
	private TileFieldFilterViewModel? tileFieldFilter;
	private ListModel tileModel;
	private ObservableCollection<TileFieldViewModel>? selectedTileFields;

	#region GetSets

	/// <summary>
	/// A new command is built on each get; parameters that are not cField are ignored. The current
	/// count is passed to the new TileFieldModel, so with three fields shown the fourth gets 3. The
	/// Add goes through CollectionChanged, which writes the list back to the model.
	/// </summary>
	public RelayCommand SelectDatabaseFieldCommand
	{
		get
		{
			return new RelayCommand(cCommand =>
			{
				if (cCommand is cField)
				{
					this.SelectedTileFields.Add(new TileFieldViewModel { TileFieldModel = new TileFieldModel((cField)cCommand, this.SelectedTileFields.Count), Connector = this.Connector, BaseDatabaseObjectModel = this.SelectedDatabaseObject });
				}
			}, () => true);
		}
	}

	public RelayCommand DeleteFieldCommand
	{
		get
		{
			return new RelayCommand(DeleteField, () => true);
		}
	}

	public RelayCommand LoadLuaInformationsCommand
	{
		get
		{
			return new RelayCommand(() => this.LoadLuaInformations(), () => true);
		}
	}

	/// <summary>
	/// Empty text only sets LuaIcon to false. If the factory returns no ListViewModel or the script
	/// returns null, nothing changes and LuaIcon keeps its previous value.
	/// </summary>
	private async void LoadLuaInformations()
	{
		if (string.IsNullOrEmpty(this.LuaText))
		{
			this.LuaIcon = false;
			return;
		}

		try
		{
			if (await TileViewModelFactory.GetTileViewModel(this.TileModel, this.ParentObject, null, true) is ListViewModel tileViewModelBase)
			{
				var result = await tileViewModelBase.RunLuaScript<IListData>(this.Connector, this.LuaText!);

				if (result != null)
				{
					// Each returned column becomes a field whose header and name are both the
					// column caption.
					var fields = result.Columns.Select(c => new FieldModel { Header = c.Caption, Name = c.Caption }).ToList();

					if (this.LuaFields != null)
					{
						foreach (var field in fields)
						{
							// Stored settings are matched by exact name and copied over. Columns
							// the script no longer returns are dropped. For example, stored A and
							// B with a result of B and C give B with its stored header, format,
							// alignment and width, followed by C with defaults.
							var luaField = this.LuaFields.FirstOrDefault(luaf => string.Equals(luaf.Name, field.Name));

							if (luaField != null)
							{
								field.Header = luaField.Header;
								field.FormatString = luaField.FormatString;
								field.HorizontalAlignment = luaField.HorizontalAlignment;
								field.Width = luaField.Width;
							}
						}
					}

					this.LuaFields = fields.ToList();
					this.LuaIcon = true;
				}
			}
		}
		catch (Exception ex)
		{
			this.LogException("Could not load Informations with method", ex, nameof(this.LoadLuaInformations));
			this.LuaIcon = false;
		}
	}

	public RelayCommand LoadSqlInformationsCommand
	{
		get { return new RelayCommand(LoadSqlInformations, () => true); }
	}

	/// <summary>
	/// The inner catch logs the failure, sets SqlIcon to false and shows the message. The outer
	/// catch only logs, and receives anything thrown from the inner catch itself, such as from the
	/// message box.
	/// </summary>
	private async void LoadSqlInformations()
	{
		try
		{
			if (string.IsNullOrEmpty(this.SqlText))
			{
				this.SqlIcon = false;
				return;
			}

			try
			{
				IEnumerable<DashboardVariableModel> variables = await DashboardVariableModel.GetAllVariables(this.Connector, "");
				// Each key of the returned field set becomes the field name, and the value's Name
				// becomes the header, before stored settings are merged by name as in the Lua
				// path.
				var fields = (await SqlQueryInformations.LoadInformations(this.Connector, this.SqlText!, variables, null, null)).Fields.Select(v => new FieldModel { Header = v.Value.Name, Name = v.Key }).ToList();

				if (this.SqlFields != null)
				{
					foreach (var field in fields)
					{
						var sqlField = this.SqlFields.FirstOrDefault(sqlf => string.Equals(sqlf.Name, field.Name));

						if (sqlField != null)
						{
							field.Header = sqlField.Header;
							field.FormatString = sqlField.FormatString;
							field.HorizontalAlignment = sqlField.HorizontalAlignment;
							field.Width = sqlField.Width;
						}
					}
				}

				this.SqlFields = fields.ToList();
				this.SqlIcon = true;
			}
			catch (Exception ex)
			{
				this.LogException("Could not load Informations with method", ex, nameof(this.LoadSqlInformations));
				this.SqlIcon = false;
				VelrinexMessageBox.Show(ex.Message, DevExpress.Xpf.Core.DialogButtons.Ok, null, System.Windows.MessageBoxImage.None);
			}
		}
		catch (Exception ex)
		{
			this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, nameof(this.LoadSqlInformations));
		}
	}

	public ListModel TileModel
	{
		get { return this.tileModel; }
		// The filter backing field is replaced directly, so no TileFieldFilter change is raised.
		// The new filter takes Connector, SelectedDatabaseObject and EditFilter as they are at
		// this moment, and falls back to an empty cFilter when the model has none.
		set
		{
			this.tileModel = value;

			OnPropertyChanged("TileModel");

			this.tileFieldFilter = new TileFieldFilterViewModel
			{
				Connector = this.Connector,
				SelectedDatabaseObject = this.SelectedDatabaseObject,
				Filter = this.TileModel.Filter ?? new cFilter(),
				EditFilter = this.EditFilter,
				IsEnabled = true,
			};
		}
	}

	public IParent ParentObject { get; set; }

	public IEnumerable<ListTileSourceWrapper> AvailableSourceSettingsWithoutNone
	{
		get
		{
			return ListTileSourceWrapper.GetAllListSourceSettings();
		}
	}

	public ListTileSourceWrapper ValueSource
	{
		get { return this.TileModel.ValueSource; }
		// Clearing runs before the new source is stored. It drops the database object, which also
		// empties the shown fields, and both script texts and the filter comparisons, so no
		// settings of the old source carry over.
		set
		{
			this.ClearSqlOrLua();
			this.TileModel.ValueSource = value;

			OnPropertyChanged("ValueSource");
		}
	}

	public string? SqlText
	{
		get { return this.TileModel.SqlText; }
		set
		{
			this.TileModel.SqlText = value;
			OnPropertyChanged("SqlText");
		}
	}

	public bool? SqlIcon
	{
		get { return this.sqlIcon; }
		set
		{
			this.sqlIcon = value;
			OnPropertyChanged("SqlIcon");
		}
	}

	public bool HeadersEnabled
	{
		get { return this.TileModel.HeadersEnabled; }
		set
		{
			this.TileModel.HeadersEnabled = value;
			OnPropertyChanged("HeadersEnabled");
		}
	}

	public List<FieldModel> SqlFields
	{
		get { return this.TileModel.SqlFields; }
		set
		{
			this.TileModel.SqlFields = value;
			OnPropertyChanged("SqlFields");
		}
	}

	public IEnumerable<HorizontalAlignmentWrapper> AvailableHorizontalAlignments
	{
		get { return HorizontalAlignmentWrapper.GetAvailableHorizontalAlignments(); }
	}

	public string? LuaText
	{
		get { return this.TileModel.LuaText; }
		set
		{
			this.TileModel.LuaText = value;
			OnPropertyChanged("LuaText");
		}
	}

	public bool? LuaIcon
	{
		get { return this.luaIcon; }
		set
		{
			this.luaIcon = value;
			OnPropertyChanged("LuaIcon");
		}
	}

	public List<FieldModel> LuaFields
	{
		get { return this.TileModel.LuaFields; }
		set
		{
			this.TileModel.LuaFields = value;
			OnPropertyChanged("LuaFields");
		}
	}

	public DatabaseObjectModel? SelectedDatabaseObject
	{
		get { return this.TileModel.SelectedDatabaseObject; }
		set
		{
			this.TileModel.SelectedDatabaseObject = value;

			OnPropertyChanged("SelectedDatabaseObject");

			// Throws if TileModel has never been set, since only the TileModel setter creates the
			// filter.
			this.TileFieldFilter!.SelectedDatabaseObject = value;
			// Changing the database object empties the visible columns. Through CollectionChanged
			// this also sets TileModel.SelectedDatabaseFields to an empty list.
			this.SelectedTileFields.Clear();
		}
	}

	public IServerConnector? Connector
	{
		// Read from ParentObject on every access, so it throws if ParentObject is not set.
		get { return this.ParentObject.Connector; }
	}

	/// <summary>
	/// Set by the view; DeleteField acts only when it holds a TileFieldViewModel.
	/// </summary>
	public object SelectedField
	{
		get { return this.selectedField; }
		set
		{
			this.selectedField = value;
			OnPropertyChanged("SelectedField");
		}
	}

	public ObservableCollection<TileFieldViewModel> SelectedTileFields
	{
		get
		{
			// The collection is created lazily from TileModel.SelectedDatabaseFields. The handler is
			// attached only after the initial AddRange, so filling the collection does not write
			// back to the model.
			if (selectedTileFields is null)
			{
				selectedTileFields = new ObservableCollection<TileFieldViewModel>();
				if (this.TileModel.SelectedDatabaseFields is not null)
				{
					selectedTileFields.AddRange(this.TileModel.SelectedDatabaseFields.ToList().Select(this.GetConvertedField));
				}
				selectedTileFields.CollectionChanged += this.SelectedTileFields_CollectionChanged;
			}

			return selectedTileFields;
		}
	}

	public bool EditFilter
	{
		get { return this.editFilter; }
		set
		{
			this.editFilter = value;
			OnPropertyChanged("EditFilter");
		}
	}

	public TileFieldFilterViewModel? TileFieldFilter
	{
		get { return this.tileFieldFilter; }
		set
		{
			this.tileFieldFilter = value;
			OnPropertyChanged("TileFieldFilter");
		}
	}

	#endregion GetSets

	#region Commands

	/// <summary>
	/// The removal goes through CollectionChanged and shortens the model's field list as well.
	/// </summary>
	private void DeleteField()
	{
		if (this.SelectedField is TileFieldViewModel selectedField)
			this.SelectedTileFields.Remove(selectedField);
	}

	#endregion Commands

	#region MethodRegion

	/// <summary>
	/// The filter applies only to the database object source; for SQL or Lua sources the call does
	/// nothing.
	/// </summary>
	public void ApplyFilter()
	{
		if ((ListTileSource)this.ValueSource == ListTileSource.DatabaseObject)
			this.TileFieldFilter!.ApplyFilter();
	}

	/// <summary>
	/// SelectedDatabaseObject is cleared first, which empties SelectedTileFields and the model's
	/// field list. The filter must exist, so TileModel must have been set.
	/// </summary>
	private void ClearSqlOrLua()
	{
		this.SelectedDatabaseObject = null;
		this.SqlText = null;
		this.LuaText = null;
		this.TileFieldFilter!.Filter.Comparisons = null;
	}

	/// <summary>
	/// Used only when the collection is first filled from the model's stored fields.
	/// </summary>
	private TileFieldViewModel GetConvertedField(TileFieldModel a)
	{
		return TileFieldViewModelFactory.CreateTileFieldViewModel(a, this.Connector, this.SelectedDatabaseObject);
	}

	/// <summary>
	/// Clear raises a reset, which passes through here too and leaves the model with an empty list.
	/// </summary>
	private void SelectedTileFields_CollectionChanged(object? s, NotifyCollectionChangedEventArgs a)
	{
		// Every add or remove rewrites SelectedDatabaseFields in collection order, so the model always
		// mirrors the list the user sees.
		this.TileModel.SelectedDatabaseFields = this.SelectedTileFields.Select(s => s.TileFieldModel).ToList();
	}

	#endregion MethodRegion

	#region MethodConstructors

	public ListSettingsViewModel() : base() { }

	#endregion MethodConstructors

	private bool _editMode;

	/// <summary>
	/// True when the settings of a tile that is stored already are edited.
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
}
