#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Client.Common.ServerConnector;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexSelectionbox : UserControl
{
    /// <summary>
    /// Loads the values from the given record guid list and raises the selection changed handler.
    /// </summary>
    /// <param name="recordGuids">A list of guids that should be used to load the values.</param>
    /// <param name="focusNextControl">True, if the next control should be focused.</param>
    private async Task LoadValuesFromRecordGuids(List<string>? recordGuids, bool focusNextControl)
    {
        this.LogTrace($"Loading values of {recordGuids?.Count()} record guids for {Caption ?? Name}", null, null,
            nameof(LoadValuesFromRecordGuids));

        // Loading is refused while the detail view is open.
        if (detailView != null)
        {
            throw new Exception("The values cannot be loaded while the detail view is open.");
        }

        // Stays true for the whole load and is reset at the end.
        isEnabledState = true;
        RecordGuids = recordGuids;
        SelectedItems = new List<DashboardVariableWithValueSelectedItemModel>();

        var valueFound = false;
        if (DashboardVariablesModel != null)
        {
            // Try to load the values without loading the complete
            // database record, because this might take longer.
            var displayText = string.Empty;
            foreach (var guid in recordGuids)
            {
                // Only the last segment of the key field path is loaded, e.g. "Customer.Name"
                // gives "Name".
                var allFields = Settings.KeyFieldName.Split('.');
                var field = allFields.Last();

                var connector = DashboardVariablesModel.ServerConnector;
                var tableName = DashboardVariablesModel.TableName;

                // The table is built with just this one field so the server returns the display
                // value, not the full record.
                var dataTable =
                    new ServerConnectorDataTable(connector, tableName, new cFieldNames { field });

                var filter = new cFilter();

                // Do not use the value selector field name! Otherwise this will not work.
                filter.LogicalCombinations.Add(
                    new cFilterComparison("Guid", eFieldComparison.Equal, guid));

                var task = dataTable.LoadFilteredAndSortedRecords(filter);
                await task;

                // A guid with no matching row adds nothing to the text, but an item is still
                // recorded for it.
                if (dataTable.Table.Rows.Count > 0)
                {
                    // Values are joined with a comma, e.g. "A", "B" and "C" give "A, B, C".
                    if (displayText.Length > 0)
                    {
                        displayText += ", ";
                    }

                    displayText += dataTable.Fields[field].DisplayValue;
                }

                var item = new DashboardVariableWithValueSelectedItemModel
                    { Value = guid, DisplayText = DisplayedText };
                SelectedItems.Add(item);
                valueFound = true;
            }

            DisplayedText = displayText;
        }

        // The first guid and item become the single selection, so both lists must stay in the same
        // order. Without a dashboard variables model no item is loaded and none is selected.
        if (recordGuids.Count > 0)
        {
            SelectedGuid = RecordGuids[0];
            SelectedItem = SelectedItems.FirstOrDefault();
        }

        IsValueSelected = true;

        if (Command != null && Command.CanExecute(null))
        {
            Command.Execute(ParentModel.CommandParameter);
        }

        selectionChangedHandler?.Invoke(this, EventArgs.Empty);

        // The filter text is written while isLoaded is false and restored to true afterwards.
        isLoaded = false;

        // Without a loaded value, the pending filter text is kept as the shown text.
        if (!valueFound)
        {
            DisplayedText = PendingFilterText;
            FiltertextBox.Text = PendingFilterText;
        }
        else
        {
            FiltertextBox.Text = DisplayedText.Trim();
            PendingFilterText = DisplayedText;
        }

        isLoaded = true;

        if (!Settings.IgnoreFullyIntload && focusNextControl)
        {
            FocusNextControl(true);
        }

        filterChanged = false;
        SelectedText = null;

        // The hint shows only in search mode while not editing.
        ShowHint = !IsEditing
                   && Settings.DisplayMode == "Search"
                   && (HintText != null || FiltertextBox.Text == string.Empty);

        isEnabledState = false;
    }
}
