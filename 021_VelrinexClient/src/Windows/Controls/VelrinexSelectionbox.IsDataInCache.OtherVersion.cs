/*
 * Loads the dropdown grid of the selection box and reports whether loading succeeded. The detail
 * view's connector table is used when a detail view exists, and otherwise the table named by the
 * selection definition. A trimmed filter text narrows either load. Afterwards, focus and caret are
 * put back in the filter box. Errors are logged and turn the result to false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

// ReSharper disable StringLiteralTypo
// ReSharper disable CognitiveComplexity

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     Interaction logic for VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        /// <summary>
        /// Returns true unless an exception is thrown. forceFilter matters only in the detail-view
        /// branch, where it keeps the typed filter even while isFilterActive is set.
        /// </summary>
        private async Task<bool> IsDataInCacheAsync(bool forceFilter)
        {
            var result = true;
            try
            {
                var filter = string.Empty;
                // Typed text counts as a filter only while isFocusWithin is false.
                if (!isFocusWithin && FiltertextBox.Text.Trim().Length > 0)
                    filter = FiltertextBox.Text.Trim();

                ServerConnectorDataTable dataTable = null;
                if (detailView != null)
                {
                    // A selected value such as "key", followed by LookupDivider and more text,
                    // sets FilterText to "key", the part before the first divider.
                    if (SelectedEntry.Value.IndexOf(LookupDivider, StringComparison.Ordinal) >= 0)
                    {
                        detailView.ConnectorDataTable.FilterText = SelectedEntry.Value.Substring(0,
                            SelectedEntry.Value.IndexOf(LookupDivider, StringComparison.Ordinal));
                        // The table is reused only when rows remain past Offset; otherwise the
                        // load receives null.
                        if (detailView.ConnectorDataTable.Rows.Skip(detailView.ConnectorDataTable.Offset).Any())
                            dataTable = detailView.ConnectorDataTable;
                    }
                    else
                    {
                        // Clears any key left from an earlier lookup value.
                        detailView.ConnectorDataTable.FilterText = string.Empty;
                    }

                    // An active filter that is not forced gives an unfiltered load.
                    if (isFilterActive && !forceFilter)
                        filter = string.Empty;

                    if (filter.Length > 0)
                        await ContentGrid.LoadFilteredAsync(CurrentSource.Connection, DisplayTable, SelectionDefinition.ColumnName,
                            filter, GridType.DropDown, true, dataTable, true);
                    else
                        await ContentGrid.LoadAsync(CurrentSource.Connection, DisplayTable, SelectionDefinition.ColumnName,
                            null, GridType.DropDown, true, dataTable, true, null, null, null);
                }
                else if (SelectionDefinition != null)
                {
                    if (filter.Length > 0)
                    {
                        // The filter text is formatted into FilterExpressionFormat and appended to
                        // Filter's comparisons as a custom comparison.
                        var expression = string.Format(FilterExpressionFormat, filter);
                        Filter.Comparisons.Add(new cFilterComparison(string.Empty, eFieldComparison.Custom, expression));
                    }

                    await ContentGrid.LoadAsync(SelectionDefinition.Connection, SelectionDefinition.TableName, SelectionDefinition.ColumnName,
                        Filter, GridType.DropDown, true, null, true, null, null, null);
                }

                // The loading panel is hidden only when filter text yields visible rows.
                if (FiltertextBox.Text.Trim().Length > 0 && ContentGrid.VisibleRowCount > 0)
                    ContentGrid.ShowLoadingPanel = false;

                FocusManager.SetFocusedElement(this, FiltertextBox);
                if (FiltertextBox.LineCount > 0)
                    FiltertextBox.CaretIndex = FiltertextBox.Text.Length;
            }
            catch (Exception ex)
            {
                // Logs at error level, and the method then returns false instead of rethrowing.
                ex.AppendLogRecordAsync(LogThis, true, this, LogLevel.Error, FilterErrorMessage);
                result = false;
            }
            finally
            {
                // Reset on every path, so the next call reads the filter text unless the flag is
                // set again.
                isFocusWithin = false;
            }

            return result;
        }
    }
}
