/*
 * Opens a list view for a database object on the desktop, or reuses one already there, often on
 * behalf of a selection box or combo box that asked for a lookup. CreateGrid checks that the
 * connector lets the object be shown and reads its texts. It then either rebinds an existing
 * element found by name or builds a new VelrinexGrid through _bgWorker_CreateGridAsync and shows
 * it. When a one-row result meets a selection box, that row's value goes straight into the box,
 * and the overview header and last-content steps are skipped.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;

using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.PivotGrid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls
{
    #region GridOperations
    public partial class VelrinexDesktop
    {
        /// <summary>
        /// A non-null filter takes precedence over filterText when a new grid is built. filterText
        /// also feeds the quick-filter flag, the header and the search box. setFocus is only passed
        /// on to the selection box's wildcard search.
        /// </summary>
        public async Task CreateGrid(string objectName, cFilter filter, string filterText, IVelrinexControl selectRowTag, bool setFocus, bool multiSelect = false)
        {
            VelrinexGrid grid = null;

            try
            {
                // The start entry uses the same category text as the end entry and the exception
                // log, so the three can be matched.
                this.LogTime(NameLookup.anLZAN2gR(207116, NameLookup.SharedInstance1) + objectName + NameLookup.anLZAN2gR(28676, NameLookup.SharedInstance1), null, NameLookup.anLZAN2gR(207188, NameLookup.SharedInstance1));
                // Cleared for the whole call. The early return below still passes through the
                // finally block, which sets it back to true.
                this.isSearchV2 = false;

                // Objects not allowed in the connector return before IsGridReady is touched and before
                // any list is built.
                if (!this.Connector.GetDatabaseObjectAllowShow(objectName)) return;

                // Set false here and never set back to true in this method.
                this.IsGridReady = false;

                string pendingText = string.Empty;
                string resolvedFilterText = string.Empty;
                string caption = string.Empty;
                string description = string.Empty;
                // Starts true and is cleared only when a single-row result was pushed into the
                // selection box. It decides whether the header and last content are updated at the
                // end.
                bool previousMultiSelect = true;
                // Captured before any view changes, so SetLastContent later records the view shown
                // when the call began.
                object savedRowTag = this.Content;

                // The four texts are filled by ref. pendingText becomes the translated caption of
                // a newly shown grid, and resolvedFilterText goes into the VelrinexObject.
                this.Connector.GetObjectTexts(objectName, ref pendingText, ref resolvedFilterText, ref caption, ref description);

                ServerConnectorDataTable serverTable = null;
                VelrinexSelectionbox selectionBox = selectRowTag as VelrinexSelectionbox;
                VelrinexComboBox comboBox = null;
                // A selection box wins over a combo box; comboBox is only set when selectRowTag is
                // not a VelrinexSelectionbox.
                if (selectionBox == null) comboBox = selectRowTag as VelrinexComboBox;

                // When the marker text occurs in the display member name, the lookup table is
                // renamed to the part of the value member name before the marker. For example, a
                // marker at index 5 keeps the first five characters.
                if (selectionBox?.DisplayMember.Name != null
                    && selectionBox.DisplayMember.Name.IndexOf(NameLookup.anLZAN2gR(5342, NameLookup.SharedInstance1), StringComparison.Ordinal) >= 0
                    && selectionBox.LookupGrid != null)
                {
                    selectionBox.LookupGrid.DataTable.TableName = selectionBox.ValueMember.Name.Substring(0, selectionBox.ValueMember.Name.IndexOf(NameLookup.anLZAN2gR(5342, NameLookup.SharedInstance1), StringComparison.Ordinal));
                    // The lookup table becomes serverTable only if its key field is a valid
                    // column; otherwise serverTable stays null.
                    if (selectionBox.LookupGrid.DataTable.Columns.Find(selectionBox.LookupGrid.DataTable.KeyField).IsValid)
                        serverTable = selectionBox.LookupGrid.DataTable;
                }

                bool isFiltered = false;
                UIElement focusTarget = null;
                cFilter appliedFilter = null;

                // The element name is the same prefix plus object name that a new grid receives
                // below, so a second call for the same object takes this reuse branch.
                if (await this.ContainsElementAsync(NameLookup.anLZAN2gR(207236, NameLookup.SharedInstance1) + objectName, false))
                {
                    var existingObject = new VelrinexObject(objectName, objectName, resolvedFilterText, false);
                    // FindElement returns the grid and sets focusTarget by ref, and focusTarget is
                    // used for selection and activation further down.
                    grid = this.FindElement(objectName, ref focusTarget);

                    if (grid != null)
                    {
                        if (filter == null && !string.IsNullOrEmpty(filterText))
                            grid.IsQuickfilter = true;

                        // The reused grid is rebound to the current caller's controls, replacing
                        // whatever an earlier call attached.
                        grid.ComboBox = comboBox;
                        grid.SelectionBox = selectionBox;
                        grid.SelectRowTag = selectRowTag;
                        grid.ServerTable = serverTable;

                        appliedFilter = await this.ApplyFilterAsync(filter, filterText, multiSelect, existingObject, grid);

                        // The grid is refreshed now only when no grid or pivot grid is the current
                        // content. Otherwise the refresh waits until after activation.
                        if (!(this.Content is VelrinexGrid) && !(this.Content is PivotGrid.PivotGrid))
                            await grid.RefreshAsync(false, false);

                        // Besides the one-row and selection-box checks, the table's object name
                        // must equal a specific looked-up name before the row is auto-selected.
                        if (grid.ConnectorDataTable != null
                            && grid.ConnectorDataTable.Table != null
                            && grid.ConnectorDataTable.Table.Rows.Count == 1
                            && selectionBox != null
                            && grid.ConnectorDataTable.ObjectName == NameLookup.anLZAN2gR(183942, NameLookup.SharedInstance1))
                        {
                            var firstValue = grid.ConnectorDataTable.Table.Rows.ElementAt(0)[NameLookup.anLZAN2gR(17076, NameLookup.SharedInstance1)].ToString();
                            // The value is set unless the box already holds the single row's
                            // value, so partly typed text is replaced by it.
                            if (selectionBox.Value != firstValue)
                                await selectionBox.WildcardFilterSearchWithParameters(firstValue, setFocus);

                            // Whatever grid is the current content is refreshed with true, which
                            // is separate from the reused grid.
                            var currentGrid = this.Content as VelrinexGrid;
                            if (currentGrid != null)
                                await currentGrid.RefreshAsync(true);

                            previousMultiSelect = false;
                            this.IsSelectionDone = true;
                        }
                        else
                        {
                            // This is read before the element is selected and activated, so it
                            // reflects the content shown at this point.
                            bool hasPendingFilter = this.Content is VelrinexGrid || this.Content is PivotGrid.PivotGrid;
                            this.SelectElement(focusTarget);
                            await this.ActivateElementAsync(focusTarget, true);

                            if (hasPendingFilter)
                                await grid.RefreshAsync(false, false);

                            // The filter returned by ApplyFilterAsync is set only in this branch.
                            if (appliedFilter != null)
                                this.SetFilter(grid, appliedFilter);
                        }
                    }

                    isFiltered = grid.IsFiltered;
                }
                else
                {
                    var velrinexObject = new VelrinexObject(objectName, objectName, resolvedFilterText, false);
                    grid = new VelrinexGrid(this);
                    grid.Loaded += this.OnViewLoaded;
                    grid.Name = NameLookup.anLZAN2gR(207236, NameLookup.SharedInstance1) + velrinexObject.Name;

                    UIElement selectionControl = selectionBox;
                    ServerConnectorDataTable connectorTable = serverTable;
                    // A combo box takes the place of the selection box as the selection control,
                    // and the server table is dropped with it.
                    if (comboBox != null)
                    {
                        selectionControl = comboBox;
                        connectorTable = null;
                    }

                    // multiSelect chooses the checkbox grid type; otherwise the default type is
                    // used.
                    var gridType = multiSelect ? GridType.MultiCheckDisplayButErrorOnModify : GridType.Default;

                    // The text overload is the only one called with intern: true.
                    if (filter != null)
                        await _bgWorker_CreateGridAsync(
                                grid
                            , this.Connector
                            , velrinexObject.ObjectName, velrinexObject.FieldNames
                            , filter
                            , gridType
                            , true
                            , selectionControl, connectorTable
                            , this.IsReadOnly
                        );
                    else
                        await _bgWorker_CreateGridAsync(
                                grid
                            , this.Connector
                            , velrinexObject.ObjectName, velrinexObject.FieldNames
                            , filterText
                            , gridType
                            , true
                            , selectionControl, connectorTable
                            , this.IsReadOnly
                            , intern: true
                        );

                    // If creation left no table, text filtering is run to load one.
                    if (grid.ConnectorDataTable.Table == null)
                        await grid.GridFiltering(filterText, null);

                    if (!(this.Content is VelrinexGrid) && !(this.Content is PivotGrid.PivotGrid))
                        await grid.RefreshAsync(false, false);

                    // With one row and a selection box, the grid is not shown; the row's value is
                    // pushed into the box further down.
                    if (grid.ConnectorDataTable.Table != null && grid.ConnectorDataTable.Table.Rows.Count == 1 && selectionBox != null)
                    {
                        this.IsSelectionDone = true;
                    }
                    else
                    {
                        await this.ShowGridAsync(grid, Translator.Current.Translate(pendingText), velrinexObject, true);
                        // The header of the view just shown stores the raw filter text.
                        this.GetHeader(this.Content).FilterText = filterText;
                        grid.IsEmbedded = true;
                        await grid.RefreshAsync(false, false);

                        try
                        {
                            // focusing is false only around the SearchBox write and is restored in
                            // finally even if the write throws. The search box gets the text only
                            // when no structured filter was given.
                            this.focusing = false;
                            if (filter == null)
                                this.SearchBox.Text = filterText;
                        }
                        finally
                        {
                            this.focusing = true;
                        }
                    }

                    // These handlers are attached in both branches, including the single-row case
                    // where the grid was never shown.
                    grid.ShowDetailRecord += this.MyGrid_ShowDetailRecord;
                    grid.NewDetailRecord += this.MyGrid_NewDetailRecord;
                    grid.CloseMe += this.MyGrid_CloseMe;
                    grid.BeforeClose += this.HandleUnloadAsync;
                    grid.MouseDoubleClick += this.HandleDesktopLoaded;
                    grid.AfterSelectRow += this.MyGrid_AfterSelectRow;
                    grid.SelectRowTag = selectRowTag;

                    // This repeats the condition checked above, now to push the single row's value
                    // from a looked-up column into the selection box.
                    if (grid.ConnectorDataTable.Table != null && grid.ConnectorDataTable.Table.Rows.Count == 1 && selectionBox != null)
                    {
                        await selectionBox.WildcardFilterSearchWithParameters(grid.ConnectorDataTable.Table.Rows.ElementAt(0)[NameLookup.anLZAN2gR(17076, NameLookup.SharedInstance1)].ToString(), setFocus);
                        previousMultiSelect = false;
                    }
                    else
                    {
                        this.UpdateButtons();
                    }

                    isFiltered = grid.IsFiltered;
                }

                // Skipped whenever a single-row result went into the selection box, so the
                // previous view stays the last content.
                if (previousMultiSelect)
                {
                    this.SetLastContent(savedRowTag);
                    this.CreateOverviewHeader(filterText, isFiltered);
                    this.LogTime(NameLookup.anLZAN2gR(207116, NameLookup.SharedInstance1) + objectName + NameLookup.anLZAN2gR(177484, NameLookup.SharedInstance1), null, NameLookup.anLZAN2gR(207188, NameLookup.SharedInstance1));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Error level and not rethrown, so the returned Task
                // completes normally.
                this.LogException(ex, null, true, LogLevel.Error, NameLookup.anLZAN2gR(207188, NameLookup.SharedInstance1));
            }
            finally
            {
                this.isSearchV2 = true;
            }
        }
    }
    #endregion
}
