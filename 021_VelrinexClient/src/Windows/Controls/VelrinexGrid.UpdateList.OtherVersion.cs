/*
 * Turns the grid's filter text, dashboard variables and any forced filter into the filter set on
 * the grid's database object and, for list grids, into the grid's criteria. BuildFilter makes a
 * two-part filter, GridListFilterChanged passes it with all object variables into UpdateList, and
 * UpdateList rewrites the database object's DbFilter and cache before the grid type picks how far
 * it goes. SelectionDetailViewSelectionChanged builds a uid__ selection filter from an annex
 * setting and reloads through GridListFilterChanged, holding filterTextUsedInVariable true
 * meanwhile. LoadDesignExtras re-runs that reload and then restores the search panel state.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using Velrinex;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
	{
		/// <summary>
		/// The first comparison is always an Ignore start-time placeholder holding the database
		/// object's filter value for the current table, and with baseFilterOnly it is returned
		/// alone. Otherwise exactly one more comparison follows, so the result has two.
		/// </summary>
		private cFilter BuildFilter(bool baseFilterOnly = false)
		{
			cFilter filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison(Velrinex.Client.Resources.Localization.LanguageResources.PlaceHolderStartTimeFilterName, eFieldComparison.Ignore, this.Database.DatabaseObject.GetFilterValue(this.Database.DbTable)));
			if (baseFilterOnly)
				return filter;

			cFilterComparison filterComparison;
			GridType gridType = this.GridType;
			// LiveData and PivotTable share one helper and Report has another, while every other
			// grid type wraps the raw FilterText in an Ignore placeholder comparison.
			if (gridType == GridType.LiveData || gridType == GridType.PivotTable)
				filterComparison = CreateLiveDataFilterComparison(this.FilterText);
			else if (gridType == GridType.Report)
				filterComparison = CreateReportFilterComparison(this.FilterText);
			else
				filterComparison = new cFilterComparison(Velrinex.Client.Resources.Localization.LanguageResources.PlaceHolderFilterName, eFieldComparison.Ignore, this.FilterText);
			filter.Comparisons.Add(filterComparison);
			return filter;
		}

		/// <summary>
		/// When Grid or myTableView is missing, Grid_Loaded is awaited directly with null arguments
		/// so the reload below has a grid to work on.
		/// </summary>
		public async Task LoadDesignExtras(bool clearFilterIfNoFilterIsSelected = true, Dictionary<string, object> variables = null)
		{
			if(this.Grid == null || this.myTableView == null)
				await this.Grid_Loaded(null, null);

			await this.GridListFilterChanged();

			if (TableView != null)
			{
				if (TableView.SearchStringSource == DevExpress.Xpf.Core.SearchStringSource.SearchPanel)
				{
					// Highlighting is taken back from the design-time flag only while the delay is
					// exactly 300 ms, and the search is only re-run when SearchText is set.
					if (TableView.SearchPanelDelay == TimeSpan.FromMilliseconds(300))
						this.SearchPanelHighlightEnabled = this._SearchPanelWasSetInDesign;

					if (this.SearchText != null)
						this.DoSearch(true, false);
				}
			}
		}

		/// <summary>
		/// Builds a uid__ equality filter from the annex object found by the setting's AnnexType
		/// and AnnexId, copies ContentInDbObject from the first variable with no Filter into a new
		/// model, and reloads the grid with variables. Being async void, callers cannot await it.
		/// </summary>
		public async void SelectionDetailViewSelectionChanged(SettingObjectModel setting, string typeName, bool onlyLoad = false)
		{
			if(onlyLoad)
			{
				DashboardVariableModel dashboardVariableModel = new DashboardVariableModel();
				cFilter cFilter = new cFilter();
				// The two index lookups use dynamic, so the key types are resolved at run time
				// from the setting's values.
				cFilter.Comparisons.Add(new cFilterComparison("uid__", eFieldComparison.Equal, _AnnexTypeLinker.AnnexIdToAnnexObject[setting.AnnexType as dynamic][setting.AnnexId as dynamic]));
				dashboardVariableModel.SelectionBoxFilter = cFilter;
				// Only these three config type names are mapped to their server-connector
				// counterparts; any other name is kept as given.
				if (typeName == typeof(Velrinex.Client.Common.Config.POCOs.Client.ClientDesktop).FullName)
					typeName = typeof(Velrinex.Client.Common.ServerConnector.DatabaseObjects.Client.ClientDesktop).FullName;

				if (typeName == typeof(Velrinex.Client.Common.Config.POCOs.Client.ClientDesktopDialog).FullName)
					typeName = typeof(Velrinex.Client.Common.ServerConnector.DatabaseObjects.Client.ClientDesktopDialog).FullName;

				if (typeName == typeof(Velrinex.Client.Common.Config.POCOs.Client.ClientViewer).FullName)
					typeName = typeof(Velrinex.Client.Common.ServerConnector.DatabaseObjects.Client.ClientViewer).FullName;

				// The prefix is the lowercased simple type name, for example a full name ending in
				// ".Client.ClientViewer" gives "clientviewer".
				string variablePrefix = typeName.ToLower().Substring(typeName.LastIndexOf('.') + 1);

				dashboardVariableModel.VariablePrefix = variablePrefix;
				await Task.Delay(300);
				// If no variable lacks a Filter, the method returns without reloading or changing
				// FilterText.
				DashboardVariableModel dashboardVariable = (from a in Tools.GetAllObjectVariables(this, false) where a.Filter == null select a).FirstOrDefault();
				if(dashboardVariable == null)
					return;
				// The flag stays true across the reload and the FilterText update, which is what
				// FilterTextUsedInVariable reports during that time.
				this.filterTextUsedInVariable = true;
				// Reflection reads ContentInDbObject from the found variable and writes it onto
				// the new model, using the property looked up on the found variable's runtime
				// type.
				dashboardVariable.GetType().GetProperty("ContentInDbObject").SetValue(dashboardVariableModel, (DashboardVariableContentFromDbObjectModel)dashboardVariable.GetType().GetProperty("ContentInDbObject").GetValue(dashboardVariable));
				await this.GridListFilterChanged(true);
				// FilterText receives the string form of the uid__ selection filter.
				this.FilterText = dashboardVariableModel.SelectionBoxFilter.ToString();
				this.filterTextUsedInVariable = false;
				await this.ExportToHTMLWhenPossible();
			}
			else
			{
				// Unlike the load branch, this branch looks for the variable before building
				// anything, waits for nothing and sets a fixed DatabaseTable string on the new
				// model.
				DashboardVariableModel dashboardVariable = (from a in Tools.GetAllObjectVariables(this, false) where a.Filter == null select a).FirstOrDefault();
				if(dashboardVariable == null)
					return;
				DashboardVariableModel annexVariable = new DashboardVariableModel();
				cFilter cFilter = new cFilter();
				cFilter.Comparisons.Add(new cFilterComparison("uid__", eFieldComparison.Equal, _AnnexTypeLinker.AnnexIdToAnnexObject[setting.AnnexType as dynamic][setting.AnnexId as dynamic]));
				annexVariable.SelectionBoxFilter = cFilter;
				if (typeName == typeof(Velrinex.Client.Common.Config.POCOs.Client.ClientDesktop).FullName)
					typeName = typeof(Velrinex.Client.Common.ServerConnector.DatabaseObjects.Client.ClientDesktop).FullName;

				if (typeName == typeof(Velrinex.Client.Common.Config.POCOs.Client.ClientDesktopDialog).FullName)
					typeName = typeof(Velrinex.Client.Common.ServerConnector.DatabaseObjects.Client.ClientDesktopDialog).FullName;

				if(typeName == typeof(Velrinex.Client.Common.Config.POCOs.Client.ClientViewer).FullName)
					typeName = typeof(Velrinex.Client.Common.ServerConnector.DatabaseObjects.Client.ClientViewer).FullName;

				string variablePrefix = typeName.ToLower().Substring(typeName.LastIndexOf('.')+1);

				annexVariable.VariablePrefix = variablePrefix;
				annexVariable.DatabaseTable = "1578cc89-bb7f-4087-a41c-262881f5330e";
				dashboardVariable.GetType().GetProperty("ContentInDbObject").SetValue(annexVariable, (DashboardVariableContentFromDbObjectModel)dashboardVariable.GetType().GetProperty("ContentInDbObject").GetValue(dashboardVariable));
				this.filterTextUsedInVariable = true;
				await this.GridListFilterChanged(true);
				this.FilterText = annexVariable.SelectionBoxFilter.ToString();
				this.filterTextUsedInVariable = false;
			}
		}

		/// <summary>
		/// Opens the settings by awaiting the context menu's settings button handler with null
		/// sender and arguments.
		/// </summary>
		public async Task ShowSettings(bool showDetailGrid = false)
		{
			await (this.DesignContextMenu as ScriptedContextMenu).gridBtnSettings_Click(null, null);
		}

		/// <summary>
		/// Report grids with no FilterText are not reloaded at all. Any exception is logged and not
		/// rethrown, so callers never see a failure.
		/// </summary>
		public async Task GridListFilterChanged(bool addVariables = false, bool useCacheIfPossible = false)
		{
			try
			{
				if (this.GridType == GridType.Report)
				{
					if (this.FilterText == null)
						return;
				}

				cFilter filter = this.BuildFilter(false);
				await this.UpdateList(DashboardTools.GetAllObjectVariables((Control)this, false), filter);

				if (addVariables)
					this.InvokeUIDesignExtraComponentsChangedEvent((object)this);
				await this.ExportToHTMLWhenPossible();
			}
			catch (Exception ex)
			{
				this.LogException(ex);
			}
		}

        /// <summary>
        /// Read-only view of the flag that SelectionDetailViewSelectionChanged holds true while it
        /// reloads and rewrites FilterText.
        /// </summary>
        public bool FilterTextUsedInVariable
		{
			get
			{
				return this.filterTextUsedInVariable;
			}
		}

		/// <summary>
		/// Setting false is ignored, so this property can switch the grid to TreeView but never
		/// away from it.
		/// </summary>
		public bool IsTreeView
		{
			get
			{
				return this.GridHierarchyType == GridHierarchyType.TreeView;
			}
			set
			{
				if (!value)
					return;
				this.GridHierarchyType = GridHierarchyType.TreeView;
			}
		}

		public void ClearExpandedMasterRows()
		{
			this.ExpandedMasterKeys.Clear();
			this.Log($"ClearExpandedMasterRows called for {this.Name}, Rows {this.ExpandedMasterKeys.Count}", null);
		}

		/// <summary>
		/// Replaces the database object's filter, then for grid types other than Normal rebuilds it
		/// from FilterText or the forced filter, removes comparisons already produced from
		/// variables, merges the rest, and pushes it to the list grid's data controller.
		/// </summary>
		public async Task UpdateList(IEnumerable<DashboardVariableModel> allObjectVariables = null, cFilter forcedFilter = null, bool updateVariablesOnUi = false)
		{
			if (this.gridDataControl1 == null)
				return;

			IDatabaseObject database = this.Database;

			IDatabaseObjectWithDbFilter withDbFilter = (database != null ? (IDatabaseObjectWithDbFilter)database.DatabaseObject : (IDatabaseObjectWithDbFilter)null);

			// DbFilter and its cache are reset before the grid type is checked, so Report grids
			// and a dimmed pane still get the forced filter even though they return early.
			withDbFilter.DbFilter = forcedFilter;
			withDbFilter.DbFilterCache.Clear();

			if (this.GridType != GridType.Normal)
			{
				GridType gridType = this.GridType;
				if (gridType == GridType.Report || this.DocumentPaneIsDimmed())
					return;
				try
				{
					bool filterWasForced = false;
					if (this.FilterText != null)
					{
						cFilter loadedFilter;
						// Without a forced filter, FilterText is parsed as JSON into a cFilter;
						// with one, it is used as is and marked as forced for
						// AddFiltersFromFilterXml. After this, forcedFilter points at the same
						// object that the following steps change.
						if (forcedFilter == null)
						{
							string s = this.FilterText;
							JsonSerializerSettings settings = new JsonSerializerSettings();
							settings.Converters.Add((JsonConverter)new JsonReadOnlyDictionaryConverter());
							loadedFilter = JsonConvert.DeserializeObject<cFilter>(s, settings);
						}
						else
						{
							loadedFilter = forcedFilter;
							filterWasForced = true;
						}
						if (forcedFilter == null)
							forcedFilter = loadedFilter;
						if (loadedFilter != null)
						{
							cFilterComparison nullable;
							if (allObjectVariables != null)
							{
								IEnumerable<DashboardVariableModel> source = allObjectVariables;
								Func<DashboardVariableModel, bool> func = (Func<DashboardVariableModel, bool>)(x => x.Filter != null);
								// For each variable that has a Filter, GetFCS is called with all
								// variables and default arguments, and any returned comparison
								// already in the loaded filter is removed before the object
								// variable comparisons are merged back in.
								source.AsParallel<DashboardVariableModel>().Where(func).ForAll<DashboardVariableModel>((Action<DashboardVariableModel>)(x=>
								{
									IEnumerable<cFilterComparison> fCs = null;
									IEnumerable<DashboardVariableModel> dbVariables = allObjectVariables;
									IEnumerable<cFilterComparison> cfcs = null;
									IEnumerable<cFilterComparison> onlyApplyValuesWithTags = null;
									cFilterComparison nullable1 = null;
									bool flag1 = false;
									bool doNotUseCacheForFilterComparison = false;
									IEnumerable<cFilterComparison> variableComparisons = withDbFilter.GetFCS( fCs, dbVariables, cfcs, onlyApplyValuesWithTags, nullable1, flag1, doNotUseCacheForFilterComparison);

									foreach (cFilterComparison filterComparison in variableComparisons)
									{
										if (loadedFilter.Comparisons.Contains(filterComparison))
											loadedFilter.Comparisons.Remove(filterComparison);
									}
								}));
							}
							IEnumerable<cFilterComparison> objectVariableComparisons;
							if (allObjectVariables != null)
								objectVariableComparisons = this.DatabaseObjectGetAllObjectVariables(allObjectVariables);
							else
								objectVariableComparisons = null;
							nullable = null;
							withDbFilter.AddFiltersFromFilterXml(loadedFilter, objectVariableComparisons, nullable, filterWasForced);
							// The list is copied first so comparisons can be removed while
							// iterating; only top-level Ignore comparisons are dropped, such as
							// the placeholders from BuildFilter.
							foreach (cFilterComparison filterComparison in loadedFilter.Comparisons.OfType<cFilterComparison>().ToList())
							{
								if (filterComparison.Comparison == eFieldComparison.Ignore)
									loadedFilter.Comparisons.Remove(filterComparison);
							}
							database = this.Database;
							if (database != null)
							{
								IDatabaseTable dbTable = database.DbTable;
								if (dbTable != null)
								{
									// The table's area filter, when present, is appended to the
									// loaded filter after the Ignore comparisons are gone.
									cFilterComparison areaFilter = dbTable.SelectMetaData.areaFilter;
									if (areaFilter != null)
									{
										loadedFilter.Comparisons.Add(areaFilter);
									}
								}
							}
							// A non-empty filter becomes the only child of a new AND root, so a
							// loaded OR filter with A and B ends up as AND(OR(A, B)); an empty one
							// makes the filter null.
							if (loadedFilter.Comparisons.Count > 0)
							{
								cFilter rootFilter = new cFilter()
								{
									Operator = eFilterOperator.AND
								};
								rootFilter.Comparisons.Add((CObject)loadedFilter);
								forcedFilter = rootFilter;
							}
							else
								forcedFilter = (cFilter)null;

							withDbFilter.DbFilter = forcedFilter;
						}
					}
					// Only List and EventList grids with a data controller get criteria. A null
					// filter clears them, and otherwise each top-level child becomes a
					// string-typed ColumnFilter named after its field, or "Field" when it has
					// none.
					if ((this.GridType == GridType.List || this.GridType == GridType.EventList) && this.gridDataControl1.ColumnsSource != null && ((IReportUIDataController)this.gridDataControl1.ColumnsSource).DataController != null)
					{
						if (forcedFilter == null)
						{
							if (((IReportUIDataController)this.gridDataControl1.ColumnsSource).DataController.FilterCriteria != null)
								((IReportUIDataController)this.gridDataControl1.ColumnsSource).DataController.FilterCriteria = (CriteriaOperator)null;
						}
						else
						{
							FilterToSqlParser filterToSqlParser = new FilterToSqlParser();
							filterToSqlParser.AreaFilterInMetaData = null;
							filterToSqlParser.FilterColumns = new List<ColumnFilter>();
							// When Columns is null no column filters are added and the parser runs
							// on an empty list.
							if (this.gridDataControl1.Columns != null)
							{
								foreach (CObject filter in forcedFilter.Comparisons)
									filterToSqlParser.FilterColumns.Add(new ColumnFilter(new DBColumn(filter._Field != null ? filter._Field.Name : "Field", eDBColumnDataType.STRING), filter is cFilterComparison ? (cFilterComparison)filter : filter._bTakeSqlFilterPart(null, true, false, null, false)));
							}
							// The parser's Operator flag is true only for an AND root.
							filterToSqlParser.Operator = forcedFilter.Operator == eFilterOperator.AND;
							((IReportUIDataController)this.gridDataControl1.ColumnsSource).DataController.FilterCriteria = filterToSqlParser.Parse(0, false, false, (AreaFilterInMetaData)null);
						}
					}
					// updateOnUi is true when requested and otherwise null, not false.
					bool? updateOnUi = updateVariablesOnUi ? new bool?(true) : new bool?();
					Tools.UpdateVariablesForGridInUi(allObjectVariables, updateOnUi);

					// A null filter clears DbFilter and its cache once more; otherwise OldDbFilter
					// is set to the filter combined into a new AND filter.
					if (forcedFilter == null)
					{
						withDbFilter.DbFilter = null;
						withDbFilter.DbFilterCache.Clear();
					}
					else
						this.OldDbFilter = new cFilter(null, eFilterOperator.AND).Combine((CObject)forcedFilter, true, true, true);
				}
				catch (Exception ex)
				{
					this.LogException(ex);
				}
				finally
				{
					// FilterSetValues is cleared whether the update succeeded or an exception was
					// logged.
					this.FilterSetValues = (List<string>)null;
				}
			}
			else
			{
				// Normal grids load nothing here and only report which setting is missing: a table
				// with no database object, a non-table database with an empty string form, or else
				// the grid type.
				MessageBoxResult result;
				if (this.Database.IsTable && this.Database.DatabaseObject == null)
				{
					((IDesktop)this).ShowMessageBox(Velrinex.Client.Resources.Localization.LanguageResources.Error, "Please select a valid Database First", (UIElement)this, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, MessageBoxOptions.None, SnackBarMessageOnly.Default, (ArgumentException)null, out result);
				}
				else if (!this.Database.IsTable && string.IsNullOrEmpty(this.Database.ToString()))
				{
					((IDesktop)this).ShowMessageBox(Velrinex.Client.Resources.Localization.LanguageResources.Error, "Please select a valid Database First", (UIElement)this, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, MessageBoxOptions.None, SnackBarMessageOnly.Default, (ArgumentException)null, out result);
				}
				else
				{
					((IDesktop)this).ShowMessageBox(Velrinex.Client.Resources.Localization.LanguageResources.Error, "Please select a valid gridtype in the designer first", (UIElement)this, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, MessageBoxOptions.None, SnackBarMessageOnly.Default, (ArgumentException)null, out result);
				}
			}
		}
	}
}
