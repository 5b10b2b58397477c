using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Forms;
using Velrinex.Database;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Types;
using Common.Logging;
using Velrinex.Client.Common.Grid.Instruments;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	///  UI type
	/// </summary>
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
	{
		/// <summary>
		/// Loads one object's rows into this grid: sets captions, preloads related objects,
		/// resolves the filter, wires drag-and-drop, then runs a design, an extension or a plain
		/// table load. Errors are logged and handled rather than rethrown.
		/// </summary>
		private async Task LoadData(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector, string objectName, cFieldNames fieldNames, cFilter filter, string filterText, Dictionary<string, object> variables, GridType gridType, ServerConnectorDataTable fromRecord, object element, string tabHeaderText, bool isStartDesktopMenu, bool disableGridListFilterCall, Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel selectedDesign, bool bOpen)
		{
			this.Log(string.Format(LoadStartMessage, objectName), null, LogCategory);
			// Kept untrimmed and unformatted, because filterText is later wrapped in the fulltext
			// format or cleared; the saved selection filter lookup needs the text exactly as the
			// caller passed it.
			string originalFilterText = filterText;
			using (new TabLoadingIndicator(this.Desktop))
			{
				try
				{
					try
					{
						this.TabHeaderText = tabHeaderText;
						BusyCursor.Set(true);
						if (gridType == GridType.Normal)
						{
							this.ObjectCaption = connector.GetDatabaseObjectCaptionPlural(objectName);
						}
						this.ObjectDescription = connector.GetDatabaseObjectCaptionSingular(objectName);

						if (this.Desktop != null)
						{
							List<string> childObjectNames = null;
							if (this.supportedGridTypes.Contains(gridType))
							{
								childObjectNames = new List<string>();
								cChildDatabaseObjects childObjects = await connector.GetObjectChildDatabaseObjects(objectName);
								if (childObjects != null)
								{
									foreach (KeyValuePair<string, cChildDatabaseObject> childObject in childObjects)
									{
										childObjectNames.Add(childObject.Value.DatabaseObjectName);
									}
								}
							}
							await this.Desktop.ObjectCache.PreloadAsync(objectName, false, childObjectNames);
						}

						bool filterFromVariables = false;
						bool noFilter = filter == null;
						bool fieldsLoaded = false;

						if (!string.IsNullOrEmpty(filterText))
						{
							if (variables == null)
							{
								variables = new Dictionary<string, object>();
							}
							// Add throws if the caller's dictionary already holds this key, and
							// the caller's own dictionary is changed, not a copy.
							variables.Add("velrinex_quicksearch", filterText);
						}

						// A null text (the filter-object loads pass none) is skipped like an empty
						// one. A whitespace-only text still went into the variables above, but it is
						// not turned into a fulltext filter.
						if (!string.IsNullOrWhiteSpace(filterText))
						{
							this.OriginalFiltertext = filterText.Trim();
							filterText = SearchTextFilterComparison.GetFilterTextWithDummyForObject(objectName, filterText);
						}

						this.IsStartDesktopMenu = isStartDesktopMenu;
						this.isDirty = false;
						this.isGroupedView = true;
						this.FromRecord = fromRecord;

						VelrinexSelectionbox selectionbox = element as VelrinexSelectionbox;
						if (selectionbox != null)
						{
							this.SelectionBox = selectionbox;
						}
						else
						{
							VelrinexComboBox comboBox = element as VelrinexComboBox;
							if (comboBox != null)
							{
								this.ComboBox = comboBox;
							}
						}

						if (this.gridDataControl1.View != null)
						{
							this.gridDataControl1.View.PreviewMouseDown += this.OnGridMouseDown;
							this.gridDataControl1.View.MouseMove += this.OnGridMouseMove;
						}

						this.LastQuickFilter = null;
						// Keeps the caller's filter as passed; later replacements of the local
						// filter do not change this field, and it is what a selected design is
						// loaded with.
						this._filter = filter;
						this.currentGridType = gridType;

						// Drop handlers are added with +=, so calling this again on the same grid
						// subscribes them a second time, unless they are removed elsewhere. The
						// same holds for the mouse handlers above.
						if (this.supportedGridTypes.Contains(gridType))
						{
							if (await this.IsDropAllowedAsync(connector, objectName))
							{
								this.gridDataControl1.AllowDrop = true;
								this.gridDataControl1.DragEnter += this.Grid_DragEnter;
								this.gridDataControl1.Drop += this.Grid_Drop;
								this.documentGridFlag = true;
							}
						}

						if (gridType == GridType.Detail)
						{
							this.gridDataControl1.ShowBorder = false;
						}
						else
						{
							this.GridFulltextFilter.Visibility = Visibility.Collapsed;
						}

						if (bOpen)
						{
							if (this.ConnectorDataTable != null)
							{
								// Detaches the old source and filter before settings and columns
								// are reloaded, so the old rows are not shown against the new
								// layout.
								this.gridDataControl1.ItemsSource = null;
								this.ConnectorDataTable.Filter = null;
							}
							await this.LoadObjectSettingsAsync(connector, objectName);

							Tuple<bool, cFieldNames> fieldResult = await this.GetFieldNamesAsync(connector, fieldNames, objectName);
							fieldsLoaded = fieldResult.Item1;
							fieldNames = fieldResult.Item2;
							await this.SetColumns();

							if (gridType == GridType.Normal && objectName != ExcludedObjectName1 && objectName != ExcludedObjectName2 && objectName != ExcludedObjectName3)
							{
								// A dashboard filter only applies when no filter was passed in and
								// the field names loaded. It replaces the quick-search text, which
								// is why filterText is cleared first.
								if (this.ExtensionScript.Length > 0 && fieldsLoaded && noFilter)
								{
									JsonElement dashboardVariables = this.GetDashboardVariables();
									if (dashboardVariables.Elements.Exists(FilterVariableKey))
									{
										try
										{
											filterText = string.Empty;
											filter = new Json().GetFilterFromJSonDefinition(dashboardVariables.Elements[FilterVariableKey].ToString());
											this.SetQuickFilter(filter);
											this.Desktop.IsFilterPanelOpen = false;
											this.Desktop.ApplyGridFilter(this, false);
											filterFromVariables = true;
										}
										catch (Exception ex)
										{
											this.LogError(ex, LogCategory);
											// A bad dashboard filter is reported and skipped, so
											// the grid still loads without it.
											VelrinexMessageBox.Show(string.Concat(FilterErrorText, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
										}
									}
								}
							}
							else if (gridType == GridType.MultiSelection || gridType == GridType.Selection)
							{
								cFilter savedFilter = await this.LoadSelectionFilterAsync(connector, objectName, originalFilterText);
								if (savedFilter != null)
								{
									filter = savedFilter;
								}
							}
						}

						// The old table is disposed before it is replaced, so each call holds only
						// one live ServerConnectorDataTable.
						this.ConnectorDataTable?.Dispose();
						this.ConnectorDataTable = new ServerConnectorDataTable(connector, objectName, fieldNames);

						if (gridType == GridType.Detail)
						{
							if (!this.IsNewRecord)
							{
								// One more row than the limit is fetched, so the grid can tell
								// that more rows exist. For example, with RowLimit 100 it asks for
								// 101 rows. ShowAllRows overrides this with -1.
								this.ConnectorDataTable.MaxRecords = this.GetPageSize() + 1;
							}
							if (this.ShowAllForDetailGrid)
							{
								this.ConnectorDataTable.MaxRecords = -1;
							}
						}
						// A zero MaxRows on a non-detail grid gets the same limit plus one.
						if (this.ConnectorDataTable.MaxRecords == 0 && gridType != GridType.Detail)
						{
							this.ConnectorDataTable.MaxRecords = this.GetPageSize() + 1;
						}

						if (bOpen)
						{
							GridLoadContext loadContext = new GridLoadContext(this);
							this.pageIndex = -1;

							// LastQuickFilter was set to null earlier in this call, so the else
							// branch runs only if something in between set it again.
							if (this.LastQuickFilter == null)
							{
								loadContext.Filter = filter;
								loadContext.FilterText = filterText;
								loadContext.FilterFromVariables = filterFromVariables;
							}
							else
							{
								loadContext.Filter = this.LastQuickFilter;
								if (this.defaultFilterName != null)
								{
									if (loadContext.Filter == null)
									{
										loadContext.Filter = new cFilter();
									}
									// The default filter name is added only once; an existing
									// matching comparison stops a duplicate.
									bool hasDefaultComparison = loadContext.Filter.Comparisons.Any(DelegateCache.SingletonInstance.GetComparisonMatch);
									if (!string.IsNullOrEmpty(this.defaultFilterName) && !hasDefaultComparison)
									{
										loadContext.Filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, string.Empty, eFieldComparison.Contains, this.defaultFilterName));
									}
								}
								loadContext.FilterText = null;
							}
							this.loadedFilterText = loadContext.FilterText;
							this.quickFilter = loadContext.Filter;
							loadContext.LoadColumns = true;
							loadContext.LoadRows = true;

							// Only the allowed comparisons of the passed filter are kept. An empty
							// result is stored as null, so the next load takes the first branch.
							if (this.KeepQuickFilter)
							{
								this.LastQuickFilter = new cFilter();
								if (filter != null)
								{
									foreach (cFilterComparison filterComparison in filter.Comparisons.Where(DelegateCache.SingletonInstance.IsAllowedComparison))
									{
										this.LastQuickFilter.Comparisons.Add(filterComparison);
									}
								}
								if (this.LastQuickFilter.Comparisons.Count == 0)
								{
									this.LastQuickFilter = null;
								}
							}

							if (this.columnsChanged)
							{
								// Pending column changes are saved before a design or extension
								// can rebuild the layout, so they are not lost.
								await this.SaveLayoutAsync();
							}

							if (selectedDesign != null)
							{
								this.Log($"{DesignLogPrefix}{selectedDesign.objectName}{DesignLogMiddle}{this.ObjectName}{DesignLogSuffix}", null, LogCategory);
								await this.LoadDesignDataAsync(selectedDesign.connector, selectedDesign.objectName, selectedDesign.Name, false, this._filter, variables);
							}
							else
							{
								if (this.Desktop != null && !string.IsNullOrWhiteSpace(this.ExtensionScript))
								{
									this.Log(string.Concat(ExtensionLogPrefix, this.ObjectName, DesignLogSuffix), null, LogCategory);
									if (gridType == GridType.Normal && this.HasExtension)
									{
										await this.Desktop.RunExtensionAsync(this, this.ObjectName);
										await this.Desktop.RefreshAsync(null, true);
										await this.ApplyLayoutAsync();
									}
									// Set before RefreshData so the quick-search text survives the
									// refresh.
									this.dontDeleteFilterText = true;
									await this.LoadFilteredSettingsAsync(true, false, variables, noFilter, disableGridListFilterCall, loadContext.FilterText);
								}
								else
								{
									// Reused here to mean "a design supplied the data"; when it is
									// false, the plain table load runs.
									fieldsLoaded = false;
									if (gridType == GridType.Normal || gridType == GridType.Detail)
									{
										ServerConnectorDataTable designTable = null;
										if (string.IsNullOrEmpty(this.ExtensionScript))
										{
											// A stored design is looked up only when there is no
											// extension script. Only the first design row is used.
											designTable = await this.LoadDesignTableAsync(this.ConnectorDataTable.DesignObjectName);
										}
										if (designTable != null && designTable.Rows.Count > 0)
										{
											string designConnector = designTable.Rows[0][ConnectorColumn] as string;
											string designObjectName = designTable.Rows[0][ObjectNameColumn] as string;
											string designName = designTable.Rows[0][DesignNameColumn] as string;
											this.Log($"{DesignLogPrefix}{designObjectName}{DesignLogMiddle}{this.ObjectName}{DesignLogSuffix}", null, LogCategory);
											await this.LoadDesignDataAsync(designConnector, designObjectName, designName, false, filter, null);
											fieldsLoaded = true;
										}
									}
									if (!fieldsLoaded)
									{
										this.Log(string.Concat(TableLogPrefix, this.ObjectName, TableLogSuffix), null, LogCategory);
										await this.LoadTableData(loadContext, true);
									}
								}
								this.UpdateStatus();
							}
						}
					}
					catch (Exception ex)
					{
						this.Log(ex, ex.Message, true, LogLevel.Error, LogCategory);
					}
				}
				finally
				{
					// Runs even after a failure, so the busy cursor and grouping flag are always
					// reset and focus goes back to the main window.
					this.isGroupedView = false;
					BusyCursor.Set(false);
					if (this.Desktop != null)
					{
						this.Desktop.MainWindow.Activate();
					}
				}
				this.Log(string.Format(LoadEndMessage, objectName), null, LogCategory);
			}
		}

		/// <summary>
		/// Creates the grid from the given datatable (this function will be startet async).
		/// </summary>
		/// <param name="parameters">Parameters to use.</param>
		/// <param name="setColumns">If columns should be set.</param>
		/// <exception cref="Exception">Known exceptions are handled.</exception>
		private async Task LoadTableData(GridLoadContext parameters, bool setColumns = true)
		{
			// The grid and the parameters must both be present, otherwise nothing is loaded.
			if (ConnectorDataTable == null || parameters == null)
			{
				return;
			}

			try
			{
				// The records are read through the grid's server connector table, which is filled
				// in place: the quick-search text goes as a fulltext filter, otherwise the
				// structured filter of the load; a record the grid was opened from restricts the
				// rows to its children.
				if (parameters.MaxRecords > 0)
				{
					ConnectorDataTable.MaxRecords = parameters.MaxRecords;
				}
				if (!string.IsNullOrEmpty(parameters.FilterText))
				{
					await ConnectorDataTable.Open(parameters.FilterText, true, FromRecord);
				}
				else
				{
					await ConnectorDataTable.Open(parameters.Filter, FromRecord);
				}

				//filterText could be set in query parameters
				if (!string.IsNullOrEmpty(ConnectorDataTable.FilterText))
				{
					// Filter text from the loaded data overwrites the current text only when it is
					// not empty, so an existing filter stays in place otherwise.
					OriginalFiltertext = ConnectorDataTable.FilterText;
				}

				// The grid shows the loaded rows through DetailItemSource, which rebinds the grid
				// even to the same table; the columns are rebuilt for them when asked.
				gridDataControl1.AutoPopulateColumns = setColumns;
				DetailItemSource = ConnectorDataTable.Table?.DefaultView;
				GridMainNew.Visibility = Visibility.Visible;

				// The last focused cell belongs to the old data, so it is reset, and the displayed
				// columns are marked for an update.
				compressedDataLastFocusedCell = null;
				updateDisplayedColumns = true;

				if (ItemDescription != null && ItemDescription.DataContext != null && ItemDescription.DataContext is DescriptionTextModel)
				{
					DescriptionTextModel uc = (DescriptionTextModel)ItemDescription.DataContext;
					// The table Tag is cast to string here; if it holds another type, the cast
					// throws and the exception is logged below.
					uc.Filter((string)ConnectorDataTable.Tag);
				}

				SetPrintButtonEnableDisable();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so the grid keeps whatever state it reached
				// before the error.
				this.LogError(ex, "LoadTableData");
			}
		}
	

		/// <summary>
		/// The objects whose normal lists take no dashboard filter. The callers name none of them,
		/// so no object is left out.
		/// </summary>
		private const string ExcludedObjectName1 = "";
		private const string ExcludedObjectName2 = "";
		private const string ExcludedObjectName3 = "";

		/// <summary>The dashboard variable that holds a list's filter (as a JSON filter definition).</summary>
		private const string FilterVariableKey = "Filter";

		/// <summary>The columns of a design row: the design's connector, object and name.</summary>
		private const string ConnectorColumn = "Connector";
		private const string ObjectNameColumn = "ObjectName";
		private const string DesignNameColumn = "DesignName";

		/// <summary>
		/// The grid's dashboard variables as one JSON object, each variable's value under its name.
		/// </summary>
		private JsonElement GetDashboardVariables()
		{
			var values = new Dictionary<string, object>();
			foreach (var variable in this.dashboardVariables)
			{
				if (!string.IsNullOrEmpty(variable.Name))
				{
					values[variable.Name] = variable.Value;
				}
			}
			return new JsonElement(Newtonsoft.Json.JsonConvert.SerializeObject(values));
		}

		/// <summary>
		/// The saved filter of a selection list: the default filter of the object's design setting
		/// (Filtervorgabe), or null when none is saved. A quick-search text the list was opened with
		/// stays the list's own filter: then no saved filter is taken.
		/// </summary>
		private async Task<cFilter> LoadSelectionFilterAsync(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector, string objectName, string filterText)
		{
			if (connector == null || !string.IsNullOrEmpty(filterText))
			{
				return null;
			}
			var setting = await connector.GetDatabaseObjectDesignSetting(objectName, true, true, this.DesignTypeName);
			string savedFilter = setting?.data?.Filtervorgabe;
			return string.IsNullOrWhiteSpace(savedFilter) ? null : new cFilter(savedFilter);
		}

		/// <summary>
		/// The designs kept for the listed object: the records of the design object, or null when the
		/// object names none.
		/// </summary>
		private async Task<ServerConnectorDataTable> LoadDesignTableAsync(string designObjectName)
		{
			if (string.IsNullOrEmpty(designObjectName) || this.ConnectorDataTable?.Connector == null)
			{
				return null;
			}
			var designTable = new ServerConnectorDataTable(this.ConnectorDataTable.Connector, designObjectName);
			await designTable.Open((cFilter)null);
			return designTable;
		}

		/// <summary>
		/// Loads a design into the grid: the records of the design's object with the filter, shown
		/// in the layout saved under the design's name (the object's design setting of that name).
		/// The design's connector is named in the log; the records are read on the grid's
		/// connection. The variables are not used by this load.
		/// </summary>
		private async Task LoadDesignDataAsync(string designConnector, string designObjectName, string designName, bool setColumns, cFilter filter, Dictionary<string, object> variables)
		{
			var connector = this.ConnectorDataTable?.Connector;
			if (connector == null || string.IsNullOrEmpty(designObjectName))
			{
				return;
			}
			this.Log($"{DesignLogPrefix}{designName} ({designConnector}){DesignLogMiddle}{this.ObjectName}{DesignLogSuffix}", null, LogCategory);
			var setting = string.IsNullOrEmpty(designName) ? null : await connector.GetDatabaseObjectDesignSetting(designObjectName, true, true, designName);
			this.ConnectorDataTable.Dispose();
			this.ConnectorDataTable = new ServerConnectorDataTable(connector, designObjectName);
			GridLoadContext context = new GridLoadContext(this);
			context.Filter = filter;
			await this.LoadTableData(context, setColumns);
			if (!string.IsNullOrEmpty(setting?.Value))
			{
				await this.RestoreLayoutAsync(setting.Value);
			}
		}

		/// <summary>
		/// The filter comparison tests of the load, kept as one instance (no state of their own).
		/// </summary>
		private sealed class DelegateCache
		{
			public static readonly DelegateCache SingletonInstance = new DelegateCache();

			/// <summary>
			/// Whether the comparison is one the default filter name adds: a Contains comparison on
			/// no field.
			/// </summary>
			public bool GetComparisonMatch(cFilterComparison comparison)
			{
				return comparison.Comparison == eFieldComparison.Contains && string.IsNullOrEmpty(comparison.FieldName);
			}

			/// <summary>
			/// Whether a comparison of a passed filter is kept as the quick filter: all but the
			/// fulltext comparisons, which the quick-search text gives again.
			/// </summary>
			public bool IsAllowedComparison(cFilterComparison comparison)
			{
				return comparison.Comparison != eFieldComparison.FullText;
			}
		}
	}
}
