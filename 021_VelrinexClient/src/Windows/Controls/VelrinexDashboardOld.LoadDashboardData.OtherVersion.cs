/*
 * Loads sales-style figures from the server into the dashboard's pivot grid, shaped by which
 * toolbar toggles are checked and by any detail view. The method builds a field list and a filter,
 * then opens two or three server tables with the same field list, filter and sums. It negates the
 * value columns of the last table and merges all of them into the first, whose table becomes the
 * grid's data source. The grid is held in update mode between clearing and reassigning its source,
 * and the busy state is always cleared at the end.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDashboardOld : UserControl, IDisposable
	{
		private async Task LoadDashboardData()
		{
			// The load runs only while isInitializing is true; otherwise the method returns before
			// touching the grid or the busy state.
			if (!isInitializing)
			{
				return;
			}

			bool updateBegun = false;
			try
			{
				SetBusy(true);

				this.pivotGridControl1.DataSource = null;
				// The grid stays in update mode until the new data source is set or loading fails.
				this.pivotGridControl1.BeginUpdate();
				// Tracks whether BeginUpdate ran, so the catch block calls EndUpdate only when it
				// is needed.
				updateBegun = true;

				// Design settings are loaded only when the grid has no fields yet, so later
				// reloads keep the existing layout.
				if (this.pivotGridControl1.Fields.Count == 0)
				{
					await LoadDesignSettings();
				}

				cFieldNames fieldNames = new cFieldNames { "Field79864" };

				// The product and product-group branches are independent of the customer and
				// supplier chain below, so fields from both chains can be requested together.
				if (Convert.ToBoolean(tbProducts.IsChecked) || Convert.ToBoolean(tbPurchaseProducts.IsChecked))
				{
					if (isLayoutSuspended)
					{
						fieldNames.Add("Field213726");
					}
					fieldNames.Add("Field213876");
					fieldNames.Add("Field79892");
					fieldNames.Add("Field79938");
				}
				else if (Convert.ToBoolean(tbProductGroups.IsChecked) || Convert.ToBoolean(tbPurchaseProductGroups.IsChecked))
				{
					if (isLayoutSuspended)
					{
						fieldNames.Add("Field213726");
					}
					fieldNames.Add("Field213876");
				}

				if (Convert.ToBoolean(tbCustomers.IsChecked))
				{
					if (detailView == null)
					{
						fieldNames.Add("Field214002");
						fieldNames.Add("Field80174");
						fieldNames.Add("Field214556");
						fieldNames.Add("Field214612");
						fieldNames.Add("Field214666");
						fieldNames.Add("Field201236");
					}
					if (isLayoutSuspended)
					{
						fieldNames.Add("Field213726");
					}
					fieldNames.Add("Field213876");
					fieldNames.Add("Field79892");
					fieldNames.Add("Field79938");
				}
				else if (Convert.ToBoolean(tbCustomerGroups.IsChecked))
				{
					fieldNames.Add("Field214002");
					if (isLayoutSuspended)
					{
						fieldNames.Add("Field213726");
					}
					fieldNames.Add("Field213876");
					fieldNames.Add("Field79892");
					fieldNames.Add("Field79938");
				}
				else if (Convert.ToBoolean(tbSuppliers.IsChecked))
				{
					if (detailView == null)
					{
						fieldNames.Add("Field214132");
						fieldNames.Add("Field214258");
					}
					if (isLayoutSuspended)
					{
						fieldNames.Add("Field213726");
					}
					fieldNames.Add("Field213876");
					fieldNames.Add("Field79892");
					fieldNames.Add("Field79938");
				}
				else if (Convert.ToBoolean(tbSupplierGroups.IsChecked))
				{
					fieldNames.Add("Field214132");
					if (isLayoutSuspended)
					{
						fieldNames.Add("Field213726");
					}
					fieldNames.Add("Field213876");
					fieldNames.Add("Field79892");
					fieldNames.Add("Field79938");
				}

				// Field79966 and Field46790 are added on every path, and Field214438 is added only
				// when ShowOpenItems is set; the aggregate checks below follow the same rule.
				fieldNames.Add("Field79966");
				if (ShowOpenItems)
				{
					fieldNames.Add("Field214438");
				}
				fieldNames.Add("Field46790");

				cFilter filter = new cFilter();
				// Both date bounds are inclusive, and the results are limited to the current
				// connector user.
				filter.Comparisons.Add(new cFilterComparison("Field79864", eFieldComparison.GreaterEqual, (object)DateFrom));
				filter.Comparisons.Add(new cFilterComparison("Field79864", eFieldComparison.LessEqual, (object)DateTo));
				filter.Comparisons.Add(new cFilterComparison("Field81412", eFieldComparison.Equal, (object)Connector.User.ID));
				filter.Comparisons.Add(new cFilterComparison("Field81428", eFieldComparison.Equal, (object)1));

				// This nested group adds one condition: Field79966 or Field46790 must be nonzero,
				// so rows where both are zero are left out.
				cFilter valueFilter = new cFilter();
				valueFilter.Comparisons.Add(new cFilterComparison("Field79966", eFieldComparison.Unequal, (object)0));
				valueFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "Field46790", eFieldComparison.Unequal, (object)0));
				filter.Comparisons.Add(new cFilterComparison(valueFilter));

				// A detail view adds one ID condition only for these three view types; any other
				// type adds no extra filter.
				if (detailView != null)
				{
					string viewType = detailView.Type.ToString();
					if (viewType == "ViewType81228")
					{
						filter.Comparisons.Add(new cFilterComparison("Field201236", eFieldComparison.Equal, (object)detailView.ID));
					}
					else if (viewType == "ViewType81258")
					{
						filter.Comparisons.Add(new cFilterComparison("Field214318", eFieldComparison.Equal, (object)detailView.ID));
					}
					else if (viewType == "ViewType80064")
					{
						filter.Comparisons.Add(new cFilterComparison("Field80692", eFieldComparison.Equal, (object)detailView.ID));
					}
				}

				cAggregateFields aggregates = new cAggregateFields();
				if (fieldNames.Contains("Field79966"))
				{
					aggregates.Add(new cAggregateField { FieldName = "Field79966", Aggregate = eFieldAggregate.SUM });
				}
				if (fieldNames.Contains("Field214438"))
				{
					aggregates.Add(new cAggregateField { FieldName = "Field214438", Aggregate = eFieldAggregate.SUM });
				}
				if (fieldNames.Contains("Field46790"))
				{
					aggregates.Add(new cAggregateField { FieldName = "Field46790", Aggregate = eFieldAggregate.SUM });
				}

				ServerConnectorDataTable sourceTable;
				ServerConnectorDataTable targetTable = null;
				ServerConnectorDataTable cachedTable;
				// With ShowOpenItems three tables are read, and without it only two; targetTable
				// stays null in the second case.
				if (ShowOpenItems)
				{
					sourceTable = new ServerConnectorDataTable(Connector, "Table79822", fieldNames);
					targetTable = new ServerConnectorDataTable(Connector, "Table214702", fieldNames);
					cachedTable = new ServerConnectorDataTable(Connector, "Table208816", fieldNames);
				}
				else
				{
					sourceTable = new ServerConnectorDataTable(Connector, "Table191188", fieldNames);
					cachedTable = new ServerConnectorDataTable(Connector, "Table191246", fieldNames);
				}

				await sourceTable.Open(filter, aggregates, null, null);
				// When targetTable is null, the null-conditional call falls back to
				// Task.CompletedTask, so the await still completes.
				await (targetTable?.Open(filter, aggregates, null, null) ?? Task.CompletedTask);
				await cachedTable.Open(filter, aggregates, null, null);

				// The column check is made once, before the loop, rather than for each row.
				bool hasField46790 = cachedTable.Table.Columns.IndexOf("Field46790") >= 0;
				// The cached table's values are negated before merging, so in the grid's sums they
				// offset the other tables; for example, 100 becomes -100.
				foreach (IDataRow row in cachedTable.Rows)
				{
					row["Field79966"] = Convert.ToDouble(row["Field79966"]) * -1d;
					if (ShowOpenItems)
					{
						row["Field214438"] = Convert.ToDouble(row["Field214438"]) * -1d;
					}
					if (hasField46790)
					{
						row["Field46790"] = Convert.ToDouble(row["Field46790"]) * -1d;
					}
				}

				if (targetTable != null)
				{
					sourceTable.Table.Merge(targetTable.Table);
				}
				sourceTable.Table.Merge(cachedTable.Table);

				// Field80174 is rebuilt only if Field214612 was requested, which happens only on
				// the customers path without a detail view, and only for rows that MatchFirstRow
				// accepts.
				if (fieldNames.Contains("Field214612"))
				{
					foreach (IDataRow row in sourceTable.Rows.Where(MatchFirstRow))
					{
						row["Field80174"] = row["Field214612"]?.ToString() + "Separator11786" + row["Field214556"]?.ToString();
					}
				}

				// Keeps only rows that fall between January 1 and the month and day of DateTo in
				// the row's own year. For example, with DateTo on February 29, 2024, a row from
				// 2023 uses February 28, 2023 as its end date because Math.Min limits the day to
				// 28. A row dated June 10, 2023 is removed, and one dated January 15, 2023 is
				// kept.
				if (CheckBoxAliquot.IsChecked == true)
				{
					DateTime dateTo = DateTo;
					// Iterating from the end lets rows be removed without shifting the indices
					// still to be visited.
					for (int index = sourceTable.Table.Rows.Count - 1; index >= 0; index--)
					{
						IDataRow row = sourceTable.Table.Rows[index];
						DateTime date = Convert.ToDateTime(row["Field79864"]);
						DateTime yearStart = new DateTime(date.Year, 1, 1);
						DateTime periodEnd = new DateTime(date.Year, dateTo.Month, Math.Min(dateTo.Day, DateTime.DaysInMonth(date.Year, dateTo.Month)));
						if (date < yearStart || date > periodEnd)
						{
							sourceTable.Rows.Remove(row);
						}
					}
				}

				// EndUpdate comes after the new source is set, so the grid processes the new data
				// once.
				this.pivotGridControl1.DataSource = sourceTable.Table;
				this.pivotGridControl1.EndUpdate();
				updateBegun = false;
				UpdateLayout();
				this.pivotGridControl1.ShowLoadingPanel = false;
			}
			catch (Exception ex)
			{
				// After a failure the grid leaves update mode with no data source, because it was
				// set to null before loading began.
				if (updateBegun)
				{
					this.pivotGridControl1.EndUpdate();
					this.pivotGridControl1.ShowLoadingPanel = false;
				}
				this.Log(ex, "Erstellung eines Dashboards aus einer Auswertung.");
				VelrinexMessageBox.Show(Properties.Resources.ErrorMessage + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
			finally
			{
				SetBusy(false);
			}
		}
	}
}
