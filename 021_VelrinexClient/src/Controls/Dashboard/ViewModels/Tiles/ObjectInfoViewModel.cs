/*
 * Shows one total on a dashboard tile, summed from a server database object under a filter that
 * comes from the tile's own settings or from a selected list design. DoLoadConfigAsync builds the
 * Filter, FieldNames and AggregateFields. LoadData awaits LoadConfigAsync, opens a
 * ServerConnectorDataTable with those three, then sums one column on the UI thread into Value.
 * When a list design is selected, BuildListDesignFilterAsync fetches it once, reads its stored
 * filter name and variable values, and resolves that filter against the dashboard's variables.
 * Clicking the tile either defers to the base behaviour or opens the database object's grid with
 * the list design.
 */
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using LogLevel = global::Common.Logging.LogLevel;
namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
	/// <summary>
	/// Works in one of two modes. With AggregateValueEnabled it counts rows into an
	/// "AggregateValue" column. Otherwise it aggregates the first value-axis field of the tile.
	/// </summary>
	public class ObjectInfoViewModel : RefreshableTileViewModel
	{
	    /// <summary>
	    /// The tile the factory builds for this model, hosted by the parent in the given layout.
	    /// </summary>
	    public ObjectInfoViewModel(ObjectInfoModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl)
	    {
	        Initialize(model, parent, layoutControl);
	    }

		private Velrinex.Database.cFilter _filter;
		private Velrinex.Database.cFieldNames _fieldNames;
		private Velrinex.Database.cAggregateFields _aggregateFields;
		private object _aggregateValue;
		private bool _aggregateValueEnabled;
		private string _value;
		/// <summary>
		/// Set for the whole of LoadData, so a call that arrives while a load is still running
		/// returns null at once instead of loading a second time.
		/// </summary>
		private bool _isLoading;
		/// <summary>
		/// Makes the list design lookup run once. It stays set even when the lookup found nothing.
		/// </summary>
		private bool _listDesignLoaded;
		
		public object AggregateValue
		{
			get
			{
				return _aggregateValue;
			}
			set
			{
				this._aggregateValue = value;
				OnPropertyChanged("AggregateValue");
			}
		}
		public bool AggregateValueEnabled
		{
			get
			{
				return _aggregateValueEnabled;
			}
			set
			{
				this._aggregateValueEnabled = value;
				OnPropertyChanged("AggregateValueEnabled");
			}
		}
		public SettingObjectModel SelectedListDesign
		{
			get
			{
				return TileModel.SelectedListDesign;
			}
			set
			{
				TileModel.SelectedListDesign = value;
				OnPropertyChanged("SelectedListDesign");
			}
		}
		public bool IsListDesign
		{
			get
			{
				// Turns false after LoadSelectedListDesign finds no design on the server, because
				// that method then writes null into the selection.
				return TileModel.SelectedListDesign != null;
			}
		}
		public LayoutSettingsXml LayoutSettings
		{
			get
			{
				// Needs a selected list design with a parsed value; with none selected this throws
				// rather than returning null.
				return SelectedListDesign.ValueParsed.ListDesign.LayoutSettings;
			}
		}
		public ObjectInfoModel TileModel
		{
			get
			{
				// Is null when the base model is not an ObjectInfoModel.
				return base.TileModel as ObjectInfoModel;
			}
			set
			{
				base.TileModel = value;
				OnPropertyChanged("TileModel");
			}
		}
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				this._value = value;
				OnPropertyChanged("Value");
			}
		}
		public Velrinex.Database.cFilter Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				// Raises no change notification, unlike the other settable properties.
				_filter = value;
			}
		}
		public Velrinex.Database.cFieldNames FieldNames
		{
			get
			{
				return _fieldNames;
			}
			private set
			{
				_fieldNames = value;
			}
		}
		/// <summary>
		/// Whether argument-axis fields are aggregated too (by their Aggregation setting); off, only
		/// the value-axis field is.
		/// </summary>
		public bool UseArgumentFields { get; set; }
		public Velrinex.Database.cAggregateFields AggregateFields
		{
			get
			{
				return _aggregateFields;
			}
			private set
			{
				_aggregateFields = value;
			}
		}

		/// <summary>
		/// Load Data
		/// </summary>
		public override async Task<object> LoadData(bool force = false)
		{
			var token = LoginManager.TokenSource.Token;
			// Throws OperationCanceledException when the login token has already been cancelled,
			// before any state is touched.
			token.ThrowIfCancellationRequested();
			if (_isLoading)
			{
				this.LogInfo("Loading " + TileCaption + " is already running", null, nameof(LoadData));
				return null;
			}
			_isLoading = true;
			Stopwatch st = new Stopwatch();
			st.Start();
			this.LogDebug("Loading " + TileCaption + " started", null, nameof(LoadData));
			try
			{
				try
				{
					// The field checks apply only in field mode. Count mode needs no selected
					// fields, so it skips straight to loading.
					if (!AggregateValueEnabled)
					{
						if (!TileModel.SelectedDatabaseFields.Any()
							|| string.IsNullOrEmpty(TileModel.SelectedDatabaseObject?.Name)
							|| Connector == null
							|| !TileModel.SelectedDatabaseFields.Any(tfd => tfd.ChartOption != null && tfd.ChartOption.Type == ChartAxis.VALUE_DATA_MEMBER))
						{
							// The finally block still runs after this return, so _isLoading is
							// reset.
							return null;
						}
					}
					// Must finish before the table opens, because Filter, FieldNames and
					// AggregateFields are read on the next two lines.
					await LoadConfigAsync(force);
					var dataTable = new ServerConnectorDataTable(Connector, TileModel.SelectedDatabaseObject.Name, FieldNames);
					await dataTable.Open(Filter, AggregateFields, null, null);
					var loadedTable = dataTable.Table;
					UIThread.Invoke(() =>
					{
						// Runs on the UI thread because it sets Value, which raises
						// PropertyChanged.
						ComputeAggregates(loadedTable);
					}, false);
				}
				catch (Exception ex)
				{
					st.Stop();
					var message = string.Concat(Environment.NewLine, TileCaption + ": " + ex.Message);
					this.LogException(ex, message, true, LogLevel.Error, nameof(LoadData));
				}
				// Also reached after a logged exception, so callers get true whether or not the
				// load succeeded; only the early exits return null.
				return true;
			}
			finally
			{
				this.LogDebug($"Loading {TileCaption} finished after {st.ElapsedMilliseconds} ms", null, nameof(LoadData));
				_isLoading = false;
			}
		}

		/// <summary>
		/// Cells that do not parse as a long are skipped. For example, rows "3", "4" and "2.5" give
		/// 7. An empty or null table gives "0". N0 uses the current culture, so in en-US 1234567
		/// shows as "1,234,567".
		/// </summary>
		private void ComputeAggregates(IDataTable dataTable)
		{
			long total = 0L;
			if (AggregateValueEnabled)
			{
				if (dataTable?.Rows != null)
				{
					for (int i = 0; i < dataTable.Rows.Count; i++)
					{
						if (long.TryParse(dataTable.Rows[i]["AggregateValue"].ToString(), out var count))
						{
							total += count;
						}
					}
				}
			}
			else if (dataTable?.Rows?.Count > 0)
			{
				// Only the first value-axis field is summed, matching the single aggregate that
				// DoLoadConfigAsync sets up.
				var valueTileField = TileModel.SelectedDatabaseFields.Where(tfd => tfd.ChartOption != null && tfd.ChartOption.Type == ChartAxis.VALUE_DATA_MEMBER).FirstOrDefault();
				var columnName = valueTileField?.FieldName;
				if (columnName != null)
				{
					for (int i = 0; i < dataTable.Rows.Count; i++)
					{
						if (long.TryParse(dataTable.Rows[i][columnName].ToString(), out var rowValue))
						{
							total += rowValue;
						}
					}
				}
			}
			Value = total.ToString("N0");
		}

		protected override async Task DoLoadConfigAsync()
		{
			var variables = await GetAllVariables();
			var filterWithUsedVariables = await DatabaseHelper.GetFinalFilterWithVariables(
				TileModel.Filter,
				variables.Select(av => av.VariableModel),
				DashboardVariables.Select(dv => dv.VariableModel),
				Connector);
			// When a list design is selected, its filter replaces the tile's filter entirely.
			Filter = await ResolveFilterAsync(filterWithUsedVariables);
			UIThread.Invoke(() =>
			{
				// The used variables still come from the tile's own filter, even when the list
				// design filter replaced it.
				UsedVariables.AddRange(filterWithUsedVariables.UsedVariables);
			}, false);
			// Both collections are rebuilt on every call, so nothing carries over from an earlier
			// configuration.
			FieldNames = new cFieldNames();
			AggregateFields = new cAggregateFields();
			if (AggregateValueEnabled)
			{
				// AggregateFields was just created, so this is always true and count mode always
				// gets exactly one COUNT over "AggregateValue".
				if (!AggregateFields.Any())
				{
					AggregateFields.Add(new cAggregateField() { Aggregate = Velrinex.Types.eFieldAggregate.COUNT, FieldName = "AggregateValue" });
					FieldNames.Add("AggregateValue");
				}
			}
			else
			{
				foreach (var tf in TileModel.SelectedDatabaseFields)
				{
					// Every selected field is fetched once, even the ones that are not aggregated.
					if (!FieldNames.Contains(tf.FieldName))
					{
						FieldNames.Add(tf.FieldName);
					}
					if (tf.ChartOption == null)
					{
						continue;
					}
					// Only value-axis fields qualify, plus argument-axis fields when
					// UseArgumentFields is on.
					if (tf.ChartOption.Type != ChartAxis.VALUE_DATA_MEMBER && (tf.ChartOption.Type != ChartAxis.ARGUMENT_DATA_MEMBER || !UseArgumentFields))
					{
						continue;
					}
					// Only the first qualifying field gets an aggregate. A field whose aggregation
					// matches none of the cases below adds nothing, so the next qualifying field
					// can still take the slot.
					if (AggregateFields.Count != 0)
					{
						continue;
					}
					// A value-axis field with no aggregation set is counted; one set to SUM, AVG or
					// COUNT uses that aggregation, as argument fields do.
					if (tf.ChartOption.Type == ChartAxis.VALUE_DATA_MEMBER && (tf.Aggregation == null || tf.Aggregation.Type == Aggregation.NON))
					{
						AggregateFields.Add(new cAggregateField() { Aggregate = Velrinex.Types.eFieldAggregate.COUNT, FieldName = tf.FieldName });
						continue;
					}
					switch (tf.Aggregation.Type)
					{
						case Aggregation.SUM:
							AggregateFields.Add(tf.FieldName, Velrinex.Types.eFieldAggregate.SUM);
							break;
						case Aggregation.AVG:
							AggregateFields.Add(tf.FieldName, Velrinex.Types.eFieldAggregate.AVG);
							break;
						case Aggregation.COUNT:
							AggregateFields.Add(tf.FieldName, Velrinex.Types.eFieldAggregate.COUNT);
							break;
					}
				}
			}
			Filter = Filter.Optimize();
		}
		public static string GetSelectedFilter(JObject jObj)
		{
			// Returns the text of the first child of the "Filter" token, or null when the JSON has
			// no "Filter" key.
			return jObj["Filter"]?.First.ToString();
		}
		public async override void ClickTile()
		{
			try
			{
				// Goes to the base click when a target is set or no list design is chosen; the
				// object grid opens only in the remaining case.
				if (!string.IsNullOrEmpty(TileModel.TargetUuid) || SelectedListDesign == null)
				{
					base.ClickTile();
					return;
				}
				string objectName = null;
				string objectCaption = null;
				string objectTable = null;
				string objectType = null;
				GetModuleInfo(Connector, SelectedDatabaseObject.Name, ref objectName, ref objectCaption, ref objectTable, ref objectType);
				if (Connector.GetDatabaseObjectAllowShow(SelectedDatabaseObject.Name))
				{
					// The grid opens only when the connector allows showing this database object.
					await OpenDesktopAsync();
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged here because an async void method gives the caller nothing
				// to await or catch.
				this.LogException(ex, ex.Message, true, LogLevel.Error, nameof(ClickTile));
			}
		}

		private async Task OpenDesktopAsync()
		{
			// This only works when the tile is hosted on a VelrinexDesktop. Otherwise the click
			// does nothing.
			var hostDesktop = Parent as VelrinexDesktop;
			if (hostDesktop == null)
			{
				return;
			}
			var desktop = await hostDesktop.OpenDesktopPageAsync(null, null);
			await desktop.RunAsync(async () =>
			{
				// Runs inside the new desktop page's RunAsync and shows the grid with the list
				// design and the tile caption.
				await desktop.ShowObjectGridAsync(new VelrinexObject(SelectedDatabaseObject.Name, SelectedDatabaseObject.Name, TileCaption, false), true, false, SelectedListDesign, TileCaption, null, false, false, null);
			}, true);
		}

		private async Task<cFilter> ResolveFilterAsync(FinalFilterWithVariablesModel filterWithUsedVariables)
		{
			if (SelectedListDesign != null)
			{
				return await BuildListDesignFilterAsync();
			}
			return filterWithUsedVariables.Filter;
		}
		private async Task<cFilter> BuildListDesignFilterAsync()
		{
			Velrinex.Database.cFilter newFilter = new cFilter();
			if (!await LoadSelectedListDesign())
			{
				// A design that cannot be found gives an empty filter, not the tile's own filter.
				return newFilter;
			}

			var dataObject = TileModel.SelectedDatabaseObject;
			cFilter listDesignFilter = null;
			var settings = JObject.Parse(SelectedListDesign.Value);
			var selectedFilter = GetSelectedFilter(settings);
			JToken variableValues = null;
			if (settings["Variables"] != null)
			{
				variableValues = settings["Variables"];
			}
			var variables = await DashboardVariableModel.GetAllVariables(Connector);
			var variablesWithValues = new List<DashboardVariableWithValueModel>();
			if (variableValues != null)
			{
				foreach (var variableToken in variableValues.Children().ToList())
				{
					// Entries without a stored value are skipped, so those variables stay
					// unresolved here.
					if (string.IsNullOrEmpty(variableToken.Value<string>("Value")))
					{
						continue;
					}
					var value = variableToken.Value<object>("Value").ToString();
					// Matched by name. SingleOrDefault throws InvalidOperationException if two
					// dashboard variables share that name; unknown names are skipped.
					var variable = variables.SingleOrDefault(av => av.Name == variableToken.Value<string>("Name"));
					if (variable == null)
					{
						continue;
					}
					// The stored value is used when the variable has no default, or when it is a
					// text variable with a value. Otherwise the converted default replaces the
					// stored value; for example, a non-text variable that has a default ignores
					// what the design stored.
					if (variable.DefaultValue == null || (!string.IsNullOrEmpty(value) && variable.FieldType.Type == eFieldType.Text))
					{
						variablesWithValues.Add(variable.WithValue(new VariableWithValueParametersWrapper()
						{
							FieldType = (eFieldType)variable.FieldType,
							Value = value,
							SelectedDatabaseObjectName = dataObject.Name
						}));
					}
					else
					{
						var converter = new DashboardVariableToDefaultValueConverter(Connector);
						variablesWithValues.Add(variable.WithValue(new VariableWithValueParametersWrapper()
						{
							FieldType = (eFieldType)variable.FieldType,
							Value = converter.Convert(variable.DefaultValue, null, null, null),
							SelectedDatabaseObjectName = dataObject.Name
						}));
					}
				}
			}

			if (selectedFilter != null)
			{
				// The list design stores only a filter name; the filter itself comes from the
				// server for this data object.
				var loadedFilter = await Connector.GetFilterAsync(dataObject.Name, selectedFilter);
				if (loadedFilter != null)
				{
					listDesignFilter = loadedFilter;
				}
			}

			if (listDesignFilter != null && listDesignFilter.Comparisons.Count > 0)
			{
				var variableList = variables as IList<DashboardVariableModel> ?? variables.ToList();
				// The list is taken before the loop, which then changes ComparisonValue on the
				// comparisons it came from.
				foreach (var usedVariable in listDesignFilter.Comparisons.Select(glf => glf.ComparisonValue).OfType<DashboardVariableModel>().ToList())
				{
					var matchingVariable = variableList.FirstOrDefault(av => av.Name == usedVariable.Name);
					if (matchingVariable == null)
					{
						continue;
					}
					// Find the comparison by reference to the parsed variable, then put the
					// dashboard's own variable in its place so GetFinalFilterWithVariables can
					// match it by instance.
					var comparison = listDesignFilter.Comparisons.FirstOrDefault(c => c.ComparisonValue == (object)usedVariable);
					// If one parsed variable instance appears in several comparisons, each pass
					// replaces the first one still holding it, so all of them are covered.
					listDesignFilter.Comparisons[listDesignFilter.Comparisons.IndexOf(comparison)].ComparisonValue = matchingVariable;
				}

				var filterWithVariables = await DatabaseHelper.GetFinalFilterWithVariables(listDesignFilter, variableList, variablesWithValues, Connector);
				newFilter = filterWithVariables.Filter;
				newFilter = newFilter.Normalize();
				newFilter = await Connector.PrepareFilterAsync(newFilter, dataObject.Name);
				// Drops leaf comparisons left with no value after variables are resolved, so an
				// unset variable does not filter on an empty string. For example, "City = ''" with
				// no conjunction is removed, while "City IsEmpty" is kept.
				newFilter.Comparisons.RemoveAll(c => (c.ComparisonValue == null || c.ComparisonValue.ToString() == string.Empty)
					&& (c.Filter == null || c.Filter.Comparisons.Count == 0)
					&& c.Conjunction == eFieldConjunction.NONE
					&& c.Comparison != eFieldComparison.IsEmpty
					&& c.Comparison != eFieldComparison.IsNotEmpty);
			}
			return newFilter;
		}

		private async ValueTask<bool> LoadSelectedListDesign()
		{
			// Lookup is by GUID first, then by name. The result, even null, is written back
			// through SelectedListDesign into the tile model.
			if (!_listDesignLoaded && SelectedListDesign != null)
			{
				var dbListDesign = await Connector.GetListDesignAsync(TileModel.SelectedDatabaseObject.Name, SelectedListDesign.GUID);
				if (dbListDesign == null)
				{
					dbListDesign = await Connector.GetListDesignByNameAsync(TileModel.SelectedDatabaseObject.Name, SelectedListDesign.Name, false);
					this.LogInfo($"List design '{SelectedListDesign.Name}' of tile '{TileCaption}' with uuid '{SelectedListDesign.GUID}' not found, found by name: {dbListDesign != null}", null, nameof(LoadSelectedListDesign));
				}
				SelectedListDesign = dbListDesign;
				_listDesignLoaded = true;
			}
			return SelectedListDesign != null;
		}
		
	}
}
