/*
 * Loads the dashboard pivot grid from the server connector. It builds a field list from the
 * checked toggle buttons, the detail view and comparison mode, builds a filter, and opens two
 * tables. It negates the amounts of the second table, merges it into the first, and optionally
 * drops rows outside a year-to-date window before binding. The grid is held inside
 * BeginUpdate/EndUpdate for the whole load, and the busy indicator is shown until the finally
 * block runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDashboardOld.xaml
    /// </summary>
    public partial class VelrinexDashboardOld : UserControl
    {
        private async Task LoadDashboardDataAsync()
        {
            // Does nothing unless isInitializing is true.
            if (!this.isInitializing)
                return;

            // Records whether BeginUpdate is still unmatched, so the finally block can close it
            // exactly once whichever path is taken.
            bool updateOpen = false;
            try
            {
                BusyIndicator.IsBusy = true;
                // Clearing the source first means a failed load leaves the grid without data,
                // because the catch path never assigns a new source.
                this.pivotGridControl1.DataSource = null;
                this.pivotGridControl1.BeginUpdate();
                updateOpen = true;
                // Fields are created only the first time, while the grid still has none.
                if (this.pivotGridControl1.Fields.Count == 0)
                    await this.InitializeFieldsAsync();

                // "str79864" always comes first; the date filter and the aliquot loop below also
                // read this field.
                cFieldNames fieldNames = new cFieldNames();
                fieldNames.Add("str79864");

                // Product toggles are checked before group toggles, so at most one of these two
                // branches adds names. "str213726" joins only while the layout is suspended.
                if (Convert.ToBoolean(this.tbProducts.IsChecked) || Convert.ToBoolean(this.tbPurchaseProducts.IsChecked))
                {
                    if (this.isLayoutSuspended)
                        fieldNames.Add("str213726");
                    fieldNames.Add("str213876");
                    fieldNames.Add("str79892");
                    fieldNames.Add("str79938");
                }
                else if (Convert.ToBoolean(this.tbProductGroups.IsChecked) || Convert.ToBoolean(this.tbPurchaseProductGroups.IsChecked))
                {
                    if (this.isLayoutSuspended)
                        fieldNames.Add("str213726");
                    fieldNames.Add("str213876");
                }

                // This chain is separate from the product chain above, so one product branch and
                // one party branch can both add names.
                if (Convert.ToBoolean(this.tbCustomers.IsChecked))
                {
                    // The extra names are requested only when no detail view narrows the data.
                    if (this.detailView == null)
                    {
                        fieldNames.Add("str214002");
                        fieldNames.Add("str80174");
                        fieldNames.Add("str214556");
                        fieldNames.Add("str214612");
                        fieldNames.Add("str214666");
                        fieldNames.Add("str201236");
                    }
                    if (this.isLayoutSuspended)
                        fieldNames.Add("str213726");
                    fieldNames.Add("str213876");
                    fieldNames.Add("str79892");
                    fieldNames.Add("str79938");
                }
                else if (Convert.ToBoolean(this.tbCustomerGroups.IsChecked))
                {
                    fieldNames.Add("str214002");
                    if (this.isLayoutSuspended)
                        fieldNames.Add("str213726");
                    fieldNames.Add("str213876");
                    fieldNames.Add("str79892");
                    fieldNames.Add("str79938");
                }
                else if (Convert.ToBoolean(this.tbSuppliers.IsChecked))
                {
                    if (this.detailView == null)
                    {
                        fieldNames.Add("str214132");
                        fieldNames.Add("str214258");
                    }
                    if (this.isLayoutSuspended)
                        fieldNames.Add("str213726");
                    fieldNames.Add("str213876");
                    fieldNames.Add("str79892");
                    fieldNames.Add("str79938");
                }
                else if (Convert.ToBoolean(this.tbSupplierGroups.IsChecked))
                {
                    fieldNames.Add("str214132");
                    if (this.isLayoutSuspended)
                        fieldNames.Add("str213726");
                    fieldNames.Add("str213876");
                    fieldNames.Add("str79892");
                    fieldNames.Add("str79938");
                }

                // "str214338" and "str46790" are always requested; "str214438" is requested only
                // in comparison mode.
                fieldNames.Add("str214338");
                if (this.IsComparison)
                    fieldNames.Add("str214438");
                fieldNames.Add("str46790");

                // Date bounds are inclusive on both ends. This filter is used only outside
                // comparison mode.
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("str79864", eFieldComparison.GreaterEqual, this.FromDate));
                filter.Comparisons.Add(new cFilterComparison("str79864", eFieldComparison.LessEqual, this.ToDate));
                filter.Comparisons.Add(new cFilterComparison("str81412", eFieldComparison.Equal, this.CurrentConnection.Session.ClientId));
                filter.Comparisons.Add(new cFilterComparison("str81428", eFieldComparison.Equal, 1));

                // The two amount tests are joined by OR and nested as one entry, so a row passes
                // this entry when either amount is nonzero.
                cFilter amountFilter = new cFilter();
                amountFilter.Comparisons.Add(new cFilterComparison("str214338", eFieldComparison.Unequal, 0));
                amountFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "str46790", eFieldComparison.Unequal, 0));
                filter.Comparisons.Add(new cFilterComparison(amountFilter));

                // A detail view adds one Id match, on a field chosen by its ViewType text. Other
                // view types add no extra condition.
                if (this.detailView != null)
                {
                    string viewType = this.detailView.ViewType.ToString();
                    if (viewType == "str81228")
                        filter.Comparisons.Add(new cFilterComparison("str201236", eFieldComparison.Equal, this.detailView.Id));
                    else if (viewType == "str81258")
                        filter.Comparisons.Add(new cFilterComparison("str214318", eFieldComparison.Equal, this.detailView.Id));
                    else if (viewType == "str80064")
                        filter.Comparisons.Add(new cFilterComparison("str80692", eFieldComparison.Equal, this.detailView.Id));
                }

                // Each requested amount field is summed by the server.
                cAggregateFields aggregateFields = new cAggregateFields();
                if (fieldNames.Contains("str214338"))
                    aggregateFields.Add(new cAggregateField() { FieldName = "str214338", Aggregate = eFieldAggregate.SUM });
                if (fieldNames.Contains("str214438"))
                    aggregateFields.Add(new cAggregateField() { FieldName = "str214438", Aggregate = eFieldAggregate.SUM });
                if (fieldNames.Contains("str46790"))
                    aggregateFields.Add(new cAggregateField() { FieldName = "str46790", Aggregate = eFieldAggregate.SUM });

                ServerConnectorDataTable primaryTable;
                ServerConnectorDataTable secondaryTable;
                bool tablesLoaded = false;
                // Both tables read the same source and differ only in the filters built by
                // CreateFilter from translated texts. The secondary table is opened first.
                if (this.IsComparison)
                {
                    primaryTable = new ServerConnectorDataTable(this.CurrentConnection, "str79822", fieldNames);
                    secondaryTable = new ServerConnectorDataTable(this.CurrentConnection, "str79822", fieldNames);

                    string secondaryText = Translate("str214894");
                    cFilter secondaryFilter = this.CreateFilter("str214338", secondaryText);
                    await secondaryTable.Open(secondaryFilter, aggregateFields, null, null);

                    string primaryText = Translate("str214970");
                    cFilter primaryFilter = this.CreateFilter("str214338", primaryText);
                    await primaryTable.Open(primaryFilter, aggregateFields, null, null);

                    tablesLoaded = true;
                }
                else
                {
                    // Outside comparison mode, two different sources share the one filter built
                    // above.
                    primaryTable = new ServerConnectorDataTable(this.CurrentConnection, "str191188", fieldNames);
                    secondaryTable = new ServerConnectorDataTable(this.CurrentConnection, "str191246", fieldNames);
                }

                // Skipped in comparison mode, where both tables are already open.
                if (!tablesLoaded)
                {
                    await primaryTable.Open(filter, aggregateFields, null, null);
                    await secondaryTable.Open(filter, aggregateFields, null, null);
                }

                // The column check means a missing "str46790" column is not read.
                bool hasThirdAmount = secondaryTable.Table.Columns.IndexOf("str46790") >= 0;
                // Negating the second table's amounts makes summed cells net the two sides. For
                // example, 100 in the first table and 30 in the second sum to 70.
                foreach (IDataRow row in secondaryTable.Rows)
                {
                    row["str214338"] = Convert.ToDouble(row["str214338"]) * -1d;
                    if (this.IsComparison)
                        row["str214438"] = Convert.ToDouble(row["str214438"]) * -1d;
                    if (hasThirdAmount)
                        row["str46790"] = Convert.ToDouble(row["str46790"]) * -1d;
                }

                // After the merge, the primary table holds both sets of rows and is the only table
                // bound to the grid.
                primaryTable.Table.Merge(secondaryTable.Table);

                // "str214612" is present only for customers without a detail view. For rows
                // accepted by MatchSecondRow, "str80174" is built from two fields joined by
                // "str11786". A null value adds nothing to the text.
                if (fieldNames.Contains("str214612"))
                {
                    foreach (IDataRow row in primaryTable.Rows.Where(MatchSecondRow))
                        row["str80174"] = row["str214612"]?.ToString() + "str11786" + row["str214556"]?.ToString();
                }

                if (this.CheckBoxAliquot.IsChecked == true)
                {
                    DateTime toDate = this.ToDate;
                    // Iterating backwards keeps the remaining indexes valid while rows are
                    // removed.
                    for (int index = primaryTable.Table.Rows.Count - 1; index >= 0; index--)
                    {
                        IDataRow row = primaryTable.Table.Rows[index];
                        DateTime date = Convert.ToDateTime(row["str79864"]);
                        DateTime yearStart = new DateTime(date.Year, 1, 1);
                        // The window runs from January 1 to the month and day of ToDate in the
                        // row's own year. The day is clamped to the month length. For ToDate
                        // 2024-02-29, a 2023 row gets 2023-02-28 as its end. A row dated
                        // 2023-05-01 with ToDate 2024-03-15 falls after 2023-03-15 and is removed.
                        DateTime yearEnd = new DateTime(date.Year, toDate.Month, Math.Min(toDate.Day, DateTime.DaysInMonth(date.Year, toDate.Month)));
                        if (date < yearStart || date > yearEnd)
                            primaryTable.Rows.Remove(row);
                    }
                }

                this.pivotGridControl1.DataSource = primaryTable.Table;
                // The flag is cleared before EndUpdate so the finally block does not call it a
                // second time.
                updateOpen = false;
                this.pivotGridControl1.EndUpdate();
                // The field layout is applied only after the update closes and the new source is
                // bound.
                this.ApplyFieldLayout();
                this.pivotGridControl1.ShowFilterHeaders = false;
            }
            catch (Exception ex)
            {
                // On any failure, the error is logged and shown to the user. The grid keeps the
                // null source set at the start.
                this.LogError(ex, "str215046");
                VelrinexMessageBox.Show(Properties.Resources.Error + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            finally
            {
                // Closes an update left open by an exception thrown between BeginUpdate and the
                // normal EndUpdate.
                if (updateOpen)
                    this.pivotGridControl1.EndUpdate();
                BusyIndicator.IsBusy = false;
            }
        }
    }
}
