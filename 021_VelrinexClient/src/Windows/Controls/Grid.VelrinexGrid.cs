/*
 * Loads a grid's rows from the server into a fresh connector table built from the configured one,
 * then applies that table to the grid. Report grids refresh through their report control and stop
 * early. Other grids first add the key fields that tree and master-detail layouts need, adjust the
 * filter for detail and selection filtering, save pending grid settings and write the query
 * attributes. Loading tries a selection-based load, then a filtered load, then a plain open chosen
 * by grid type. On a failure with an active ordering it tries once more without that ordering;
 * view-backed tables then get a combined column filled on each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexGrid
	{
		#region LoadGridDataAsync

		/// <summary>
		/// Loads the grid data from the server into a new data table and applies it to the grid.
		/// </summary>
		private async Task LoadGridDataAsync(cFilter filter, string filterText, bool bSetFieldNames, bool fieldsOk)
		{
			this.LogDebug(LoadDataStartLogText + this.SelectedDesignName + LogTextSuffix, null, method: LoadDataMethodName);

			// Report grids return without doing anything when there is no report control.
			// Otherwise they refresh it, push its table into the grid and refresh the detail
			// container, and skip the rest of this method.
			if (this.GridType == GridType.Report)
			{
				if (this.ReportControl == null)
				{
					return;
				}

				await this.ReportControl.RefreshAsync(false);
				await this.SetReportDataAsync(this.ReportControl.DataTable.Table, false);
				await this.DetailContainer.RefreshAsync();
				return;
			}

			// Tree grids need the key and parent fields named by GetTreeFieldNamesAsync; each is
			// appended to the configured field list only when it is missing, so repeated loads add
			// no duplicates.
			if (this.IsHierarchical)
			{
				await this.InitializeTreeListViewAsync();

				Tuple<string, string> treeFieldNames = await this.GetTreeFieldNamesAsync();
				string keyFieldName = treeFieldNames.Item1;
				string parentFieldName = treeFieldNames.Item2;

				if (!this.ConnectorDataTable.FieldNames.Contains(keyFieldName))
				{
					this.ConnectorDataTable.FieldNames.Add(keyFieldName);
				}

				if (!this.ConnectorDataTable.FieldNames.Contains(parentFieldName))
				{
					this.ConnectorDataTable.FieldNames.Add(parentFieldName);
				}
			}

			if (this.hierarchyType == GridHierarchyType.MasterDetail)
			{
				// With no master record set, it is looked up among the object's child database
				// objects using the master key saved in the grid settings.
				if (this.MasterRecord == null)
				{
					JsonElement settings = this.GridSettingsJson;

					if (settings.Elements.Exists(MasterKeySettingName))
					{
						string masterKey = Convert.ToString(settings.Elements[MasterKeySettingName].Value);

						cChildDatabaseObjects childObjects =
							await this.ConnectorDataTable.Connector.GetObjectChildDatabaseObjects(this.ConnectorDataTable.ObjectName);

						cChildDatabaseObject masterRecord = childObjects
							.FirstOrDefault(entry => entry.Key == masterKey).Value;

						this.SetMasterRecord(masterRecord);
					}
				}

				if (this.MasterRecord != null)
				{
					await this.LoadMasterRecordAsync();
				}

				// The last filter key is requested as a field so master-detail rows carry the
				// value they are filtered on.
				if (!this.ConnectorDataTable.FieldNames.Contains(this.lastFilterKey))
				{
					this.ConnectorDataTable.FieldNames.Add(this.lastFilterKey);
				}
			}

			// The link to the master row is added only for detail grids with a relation, and only
			// when every existing comparison passes MatchesFilterComparison. The caller's filter
			// object is changed in place, and the same filter is passed to the detail view.
			if (filter != null &&
				this.DetailRelation != null &&
				this.GridType == GridType.Detail &&
				filter.Comparisons.All(this.MatchesFilterComparison))
			{
				filter.Comparisons.Add(new cFilterComparison(
					this.DetailRelation.FieldName,
					eFieldComparison.Equal,
					this.MasterGuid));

				if (this.DetailContainer.DetailView is VelrinexDetailViewEx detailView)
				{
					detailView.ApplyFilter(this.DetailRelation, filter);
				}
			}

			// A new list is filled from the configured field names, so the configured list object
			// is not the one handed to the new table.
			cFieldNames fieldNames = new cFieldNames();

			if (this.ConnectorDataTable.FieldNames != null && this.ConnectorDataTable.FieldNames.Any())
			{
				fieldNames.AddRange(this.ConnectorDataTable.FieldNames);
			}

			ServerConnectorDataTable table = new ServerConnectorDataTable(
				this.ConnectorDataTable.Connector,
				this.ConnectorDataTable.ObjectName,
				fieldNames);

			table.FieldAliases = this.ConnectorDataTable.FieldAliases;
			table.Attributes = this.ConnectorDataTable.Attributes;
			table.Joins = this.ConnectorDataTable.Joins;
			table.Distinct = this.ConnectorDataTable.Distinct;
			table.IsReadOnly = this.ConnectorDataTable.IsReadOnly;
			table.CommandTimeout = this.ConnectorDataTable.CommandTimeout;
			table.GroupBy = this.ConnectorDataTable.GroupBy;
			table.DisplayName = this.ConnectorDataTable.DisplayName;

			// For a view-backed parent record whose object name is not one of the five excluded
			// names, the reverse loop finds the last comparison on the parent filter field. Only
			// that one comparison is removed.
			if (this.FromRecord != null &&
				filter != null &&
				string.Equals(
					this.ConnectorDataTable.Connector.GetTableType(this.FromRecord.ObjectName),
					ViewTableType,
					StringComparison.OrdinalIgnoreCase))
			{
				string parentTableName = this.FromRecord.ObjectName;

				if (!string.Equals(parentTableName, ExcludedParentTableName1, StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(parentTableName, ExcludedParentTableName2, StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(parentTableName, ExcludedParentTableName3, StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(parentTableName, ExcludedParentTableName4, StringComparison.OrdinalIgnoreCase) &&
					!string.Equals(parentTableName, ExcludedParentTableName5, StringComparison.OrdinalIgnoreCase))
				{
					cFilterComparison parentComparison = null;

					for (int index = filter.Comparisons.Count - 1; index >= 0; index--)
					{
						if (filter.Comparisons[index].FieldName != null &&
							string.Equals(filter.Comparisons[index].FieldName, ParentFilterFieldName, StringComparison.OrdinalIgnoreCase))
						{
							parentComparison = filter.Comparisons[index];
							break;
						}
					}

					if (parentComparison != null)
					{
						filter.Comparisons.Remove(parentComparison);
					}
				}
			}

			if (bSetFieldNames)
			{
				table.CachedResult = null;
			}

			// Field definitions are reloaded when the caller reports them as not valid. This
			// happens before the gridDataControl1 check, so it runs even when no data is then
			// loaded.
			if (!fieldsOk)
			{
				await this.LoadFieldDefinitionsAsync(table.Connector, table.ObjectName, bSetFieldNames);
			}

			if (this.gridDataControl1 == null)
			{
				return;
			}

			table.CachedResult = null;

			// Settings and variables are saved only when variables exist. The design name from the
			// settings is adopted unless the grid is a dropdown, and any failure here is logged
			// without stopping the load.
			if (this.SettingVariables.Count > 0)
			{
				try
				{
					table.Connector.SaveGridSettings(table.ObjectName, this.GridSettingsJson);
					table.Connector.SaveGridVariables(table.ObjectName, this.SettingVariables);

					JsonElement settings = this.GridSettingsJson;

					if (settings.Elements.Exists(DesignNameSettingName) &&
						!string.IsNullOrEmpty(settings.Elements[DesignNameSettingName].ValueString) &&
						this.GridType != GridType.DropDown)
					{
						this.SelectedDesignName = settings.Elements[DesignNameSettingName].ValueString;
					}
				}
				catch (Exception ex)
				{
					this.LogError(ex, method: LoadDataMethodName);
				}
			}

			// View-backed tables, except for BI and report grids, request the combined column and
			// the three columns it can be built from, so it can be filled in after loading.
			if (this.GridType != GridType.BI &&
				this.GridType != GridType.Report &&
				string.Equals(table.Connector.GetTableType(table.ObjectName), ViewTableType, StringComparison.OrdinalIgnoreCase))
			{
				if (!table.FieldNames.Contains(CombinedColumnName))
				{
					table.FieldNames.Add(CombinedColumnName);
				}

				if (!table.FieldNames.Contains(FallbackColumnName))
				{
					table.FieldNames.Add(FallbackColumnName);
				}

				if (!table.FieldNames.Contains(SecondPartColumnName))
				{
					table.FieldNames.Add(SecondPartColumnName);
				}

				if (!table.FieldNames.Contains(FirstPartColumnName))
				{
					table.FieldNames.Add(FirstPartColumnName);
				}
			}

			// The grid type, master key and selected row key are written to the table's attributes
			// and copied back into the grid's attributes, and the load flag is set to true.
			table.Attributes = this.Attributes;
			table.Attributes[GridTypeParameterName] = this.GridType.ToString();
			table.Attributes[KeyValueParameterName] = this.MasterGuid;
			table.Attributes[SelectedKeyParameterName] = this.SelectedRowKey;

			this.Attributes[GridTypeParameterName] = table.Attributes[GridTypeParameterName];
			this.Attributes[KeyValueParameterName] = table.Attributes[KeyValueParameterName];
			this.Attributes[SelectedKeyParameterName] = table.Attributes[SelectedKeyParameterName];

			table.Attributes[LoadFlagParameterName] = true;
			table.AggregateFields = this.aggregateFields;
			table.DynamicQueryParameters = this.queryParameters;

			// The first comparison that passes IsFilterOperatorValid receives the selected key
			// only when it has no value yet. Without such a comparison, an equality on the master
			// grid's primary relation field is added. A null filter is replaced by a new one, so
			// any retry later uses the filter overload.
			if (this.IsFilteredBySelection)
			{
				if (filter == null)
				{
					filter = new cFilter();
				}

				cFilterComparison selectionComparison = filter.Comparisons
					.Where(this.IsFilterOperatorValid)
					.FirstOrDefault();

				if (selectionComparison != null)
				{
					if (selectionComparison.ComparisonValue == null)
					{
						selectionComparison.ComparisonValue = this.SelectedKeyValue;
					}
				}
				else
				{
					filter.Comparisons.Add(new cFilterComparison(
						this.MasterGrid.PrimaryRelation.FieldName,
						eFieldComparison.Equal,
						this.SelectedKeyValue));
				}
			}

			try
			{
				// A selection filter with comparisons plus non-empty text goes to
				// LoadBySelectionAsync, which can return false. Comparisons alone, or null text,
				// go to LoadFilteredAsync. For example, a null selection filter with text "abc"
				// falls through to the plain open below.
				cFilter selectionFilter = this.GetSelectionFilter(filter);
				bool loaded = false;

				if (selectionFilter != null &&
					selectionFilter.Comparisons.Any() &&
					!string.IsNullOrEmpty(filterText))
				{
					loaded = await this.LoadBySelectionAsync(filterText, selectionFilter, table);
				}
				else if ((selectionFilter != null && selectionFilter.Comparisons.Any()) || filterText == null)
				{
					await this.LoadFilteredAsync(filter, filterText, table);
					loaded = true;
				}

				if (!loaded)
				{
					ServerConnectorDataTable parentTable = this.FromRecord;
					cOrderBy orderBy = this.GetActiveGridOrderBy();
					GridType gridType = this.GridType;

					// Dropdown text is wrapped in DropDownFilterFormat before opening. Detail
					// grids open without an ordering, and all other grids use the active one.
					if (gridType == GridType.DropDown)
					{
						string dropDownText = string.Format(this.DropDownFilterFormat, filterText);
						await table.Open(dropDownText, true, orderBy, parentTable);
					}
					else if (gridType == GridType.Detail)
					{
						await table.Open(filterText, true, null, parentTable);
					}
					else
					{
						await table.Open(filterText, true, orderBy, parentTable);
					}
				}
			}
			catch (Exception ex)
			{
				this.LogError(ex, method: LoadDataMethodName);

				// Without an active ordering the error is rethrown. Otherwise the open is retried
				// once: with a null filter and text "x", the text is reopened with no ordering; in
				// all other cases the filter overload is used.
				if (this.GetActiveGridOrderBy() == null)
				{
					throw;
				}

				if (filter == null && filterText != null)
				{
					string text = this.GridType == GridType.DropDown
						? string.Format(this.DropDownFilterFormat, filterText)
						: filterText;

					await table.Open(text, true, null, this.FromRecord);
				}
				else
				{
					await table.Open(filter, null, this.FromRecord);
				}
			}

			// Each row's combined value is taken from the fallback column when it is DBNull.
			// Failing that, it is built as first part, separator, second part; for example, "A"
			// and "B" give "A", the separator, then "B". When the first part is DBNull, the second
			// part is used only if it is a string.
			if (string.Equals(table.Connector.GetTableType(table.ObjectName), ViewTableType, StringComparison.OrdinalIgnoreCase) &&
				table.Table.Columns[CombinedColumnName] != null)
			{
				foreach (IDataRow row in (IEnumerable<IDataRow>)table.Table.Rows)
				{
					if (row[CombinedColumnName] == (object)DBNull.Value)
					{
						row[CombinedColumnName] = row[FallbackColumnName];
					}

					if (row[CombinedColumnName] == (object)DBNull.Value)
					{
						if (row[FirstPartColumnName] != (object)DBNull.Value)
						{
							row[CombinedColumnName] =
								row[FirstPartColumnName].ToString() +
								ColumnValueSeparator +
								row[SecondPartColumnName].ToString();
						}
						else
						{
							row[CombinedColumnName] = row[SecondPartColumnName] as string;
						}
					}
				}
			}

			// The loaded table replaces the grid's data, and bSetFieldNames is passed through so
			// field names can be reapplied.
			await this.ApplyDataTableAsync(table, bSetFieldNames);

			this.LogDebug(LoadDataEndLogText + this.SelectedDesignName + LogTextSuffix, null, method: LoadDataMethodName);
		}

		#endregion
	}
}
