/*
 * Shows and hides the grid's two message rows, selects and focuses rows, and filters the grid's
 * rows. Filtering works in two ways. The grid's own filter string or criteria can be set, or the
 * queryable the grid was given can be wrapped in a query built from the _filter field by
 * QueryableFilterExtensions.ApplyFilter. Pressing Enter compares the grid's filter text with
 * OriginalFiltertext and reloads data only when they differ. Most grid work is posted to the
 * grid's dispatcher, so these methods can be called from other threads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Common.Logging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Newtonsoft.Json;
using DevGrid = DevExpress.Xpf.Grid;
using Control = System.Windows.Controls.Control;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Opens the info row at 25 units high. Highlighted messages get highlightBrush with black
        /// text, and other messages get a transparent background with red text. A null message
        /// shows as empty text through string.Format.
        /// </summary>
        private void ShowInfo(string message, bool highlighted)
        {
            LabelInfo.Text = string.Format("{0}", message);
            if (highlighted)
            {
                GridInfo.Background = highlightBrush;
                LabelInfo.Background = highlightBrush;
                LabelInfo.Foreground = Brushes.Black;
            }
            else
            {
                LabelInfo.Background = Brushes.Transparent;
                GridInfo.Background = Brushes.Transparent;
                LabelInfo.Foreground = Brushes.Red;
            }
            rdInfo.Height = new GridLength(25d);
        }

        /// <summary>
        /// Collapses the row opened by ShowInfo to zero height; the label keeps its text and
        /// brushes.
        /// </summary>
        private void HideInfoRow()
        {
            rdInfo.Height = new GridLength(0d);
        }

        /// <summary>
        /// Opens the grid-info row at 17 units with 12-point text. Normal grids also clear the
        /// outer background, and Detail grids force black text; any other grid type keeps its
        /// current foreground.
        /// </summary>
        private void ShowGridInfo(string text)
        {
            TextBlockGridInfo.Text = text;
            TextBlockGridInfo.Background = Brushes.Transparent;
            if (GridType == GridType.Normal)
            {
                GrdGridInfo.Background = Brushes.Transparent;
            }
            if (GridType == GridType.Detail)
            {
                TextBlockGridInfo.Background = Brushes.Transparent;
                TextBlockGridInfo.Foreground = Brushes.Black;
            }
            TextBlockGridInfo.FontSize = 12d;
            rdGridInfo.Height = new GridLength(17d);
        }

        private void HideGridInfo()
        {
            rdGridInfo.Height = new GridLength(0d);
        }

        /// <summary>
        /// Walks the visible rows in order and stops at the first row whose ROW_ID text equals
        /// guid, compared case-sensitively. If no row matches, the current selection and focus stay
        /// as they are.
        /// </summary>
        public void SelectRow(string guid)
        {
            if (gridDataControl1 == null)
            {
                return;
            }
            for (int rowIndex = 0; rowIndex < gridDataControl1.VisibleRowCount; rowIndex++)
            {
                int rowHandle = Grid.GetRowHandleByVisibleIndex(rowIndex);
                // The key is read from the row the handle names, so key and selected row agree.
                string rowKey = gridDataControl1.GetCellValue(rowHandle, "ROW_ID").ToString();
                if (rowKey != guid)
                {
                    continue;
                }
                // The old selection is cleared before the match is selected, so afterwards exactly
                // that one row is selected and focused.
                ClearSelection();
                Grid.SelectItem(rowHandle);
                gridDataControl1.View.FocusedRowHandle = rowHandle;
                return;
            }
        }

        /// <summary>
        /// Runs on the grid's dispatcher: it focuses the first row (handle 0) when any rows are
        /// visible, then closes the host window unless withoutClose is true. The window closes even
        /// when there are no rows.
        /// </summary>
        [SuppressMessage("ReSharper", "NonAsyncVoidMethod")]
        public async Task SelectRow(bool withoutClose)
        {
            await Grid.Dispatcher.InvokeAsync(() =>
            {
                if (gridDataControl1.VisibleRowCount > 0)
                {
                    gridDataControl1.View.FocusedRowHandle = 0;
                }
                if (!withoutClose)
                {
                    DesktopHelper.CloseWindow(this);
                }
            });
        }

        /// <summary>
        /// Does the same as SelectRow(bool), focusing row handle 0 through Grid.View, and closes
        /// the host window by default.
        /// </summary>
        [SuppressMessage("ReSharper", "NonAsyncVoidMethod")]
        public async Task SelectRows(bool withoutClose = false)
        {
            await Grid.Dispatcher.InvokeAsync(() =>
            {

                if (gridDataControl1.VisibleRowCount > 0)
                {
                    Grid.View.FocusedRowHandle = 0;
                }
                if (!withoutClose)
                {
                    DesktopHelper.CloseWindow(this);
                }
            });
        }

        /// <summary>
        /// Queues the queryable filtering of SetFilter() at Background priority, so it runs after
        /// pending higher-priority work on the dispatcher. The rows are filtered by the _filter
        /// field.
        /// </summary>
        [SuppressMessage("ReSharper", "NonAsyncVoidMethod")]
        [SuppressMessage("ReSharper", "UnusedParameter.Global")]
        public async Task Filter(cFilter newFilter)
        {
            await Grid.Dispatcher.InvokeAsync(async () =>
            {
                await SetFilter();
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Sets the Filter Text.
        /// </summary>
        /// <param name="filterText"></param>
        public void SetFilterText(string filterText)
        {
            // The criteria are cleared before the text is set, so only the new text filters the
            // grid.
            gridDataControl1.FilterCriteria = null;

            // The trimmed raw text is kept as the baseline that IsFilterChanged compares against.
            // This keeps a second Enter with the same text from reloading the data.
            OriginalFiltertext = filterText.Trim();

            filterText = DxLocalization.GetLocalizedEvaluatedString(filterText);

            gridDataControl1.FilterString = filterText;
        }

        /// <summary>
        /// Replaces the grid's own filter with the criteria parsed from filter.FilterText. A null
        /// filter leaves the grid unfiltered.
        /// </summary>
        public void SetFilter(cFilter filter)
        {
            if (gridDataControl1 == null)
            {
                return;
            }

            gridDataControl1.FilterString = "";
            gridDataControl1.FilterCriteria = filter == null ? null : DevExpress.Data.Filtering.CriteriaOperator.Parse(filter.FilterText);
        }

        /// <summary>
        /// Clears only the field that SetFilter() reads; the grid's ItemsSource and filter string
        /// stay as they are until the next SetFilter() call.
        /// </summary>
        public void ResetFilter()
        {
            _filter = null;
        }

        /// <summary>
        /// The list the grid was given and the filtered list made from it by SetFilter.
        /// </summary>
        private IQueryable unfilteredItemsSource;
        private IQueryable filteredItemsSource;

        /// <summary>
        /// Does nothing when Grid is null. Otherwise, on the dispatcher, it wraps the grid's
        /// queryable in the _filter query when both are present, and always refreshes the grid.
        /// </summary>
        [SuppressMessage("ReSharper", "NonAsyncVoidMethod")]
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private async Task SetFilter()
        {
            if (Grid is null)
            {
                return;
            }

            await Grid.Dispatcher.InvokeAsync(() =>
            {
                if (Grid.ItemsSource is IQueryable && _filter != null)
                {
                    // Both date columns are switched to smart date popups filtered by display text
                    // before the new source is assigned.
                    Grid.Columns["ROW_CREATED_AT"].FilterPopupMode = FilterPopupMode.DateSmart;
                    Grid.Columns["ROW_UPDATED_AT"].FilterPopupMode = FilterPopupMode.DateSmart;
                    Grid.Columns["ROW_CREATED_AT"].ColumnFilterMode = ColumnFilterMode.DisplayText;
                    Grid.Columns["ROW_UPDATED_AT"].ColumnFilterMode = ColumnFilterMode.DisplayText;

                    // The filter is applied to the list the grid was given, not to the one it made
                    // last time, so a new filter replaces the previous one.
                    if (!ReferenceEquals(Grid.ItemsSource, filteredItemsSource))
                    {
                        // A list assigned since the last run differs from filteredItemsSource, so
                        // it becomes the new base. Example: after A is filtered into F1, the grid
                        // shows F1, and the next call filters A again. If B is assigned later, B
                        // is filtered instead.
                        unfilteredItemsSource = (IQueryable)Grid.ItemsSource;
                    }
                    Grid.ItemsSource = filteredItemsSource = unfilteredItemsSource.ApplyFilter(_filter);
                }
                // Runs even when no queryable filter was applied, so the grid is refreshed on
                // every call.
                Grid.RefreshData();
            }, DispatcherPriority.Background);
        }

        /// <summary>
        /// Does nothing when objSelRow is null. Otherwise it focuses the first visible row whose
        /// ROW_ID is in storeRowGuids. If none matches, it focuses TopRowIndex + moveDifference,
        /// for example top row 10 plus 2 gives 12.
        /// </summary>
        private async Task RestoreRowSelection(int moveDifference, object objSelRow, ICollection<string> storeRowGuids)
        {
            await Grid.Dispatcher.InvokeAsync(delegate
            {
                if (objSelRow != null)
                {
                    int rowHandle = ((TableView)Grid.View).TopRowIndex + moveDifference;

                    // The current column is set to the first column of the collection before the
                    // focus moves.
                    DevGrid.GridColumn firstVisibleColumn = Grid.Columns[0];
                    Grid.CurrentColumn = firstVisibleColumn;

                    int count = Grid.VisibleRowCount;
                    for (int i = 0; i < count; i++)
                    {
                        int visibleRowHandle = Grid.GetRowHandleByVisibleIndex(i);
                        string id = Grid.GetCellValue(visibleRowHandle, "ROW_ID")?.ToString();
                        if (id != null && storeRowGuids.Contains(id))
                        {
                            rowHandle = visibleRowHandle;
                            break;
                        }
                    }
                    ((TableView)Grid.View).FocusedRowHandle = rowHandle;
                }
            });
        }

        public void ClearSelection()
        {
            if (Grid == null)
            {
                return;
            }
            Grid.View.UnselectAll();
        }

        /// <summary>
        /// Only Enter triggers this; Key.Enter and Key.Return are the same key value. The key is
        /// not marked handled, so the grid still gets it.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private async void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (PreviewKeyDownCheck(e))
            {
                // The check runs in a later dispatcher pass, so it reads the filter text as it
                // stands after the key press.
                await gridDataControl1.Dispatcher.BeginInvoke(new Action(async delegate
                {
                    if (IsFilterChanged())
                    {
                        // Selected rows are cleared first. After that, the baseline is updated
                        // before the reload, so a second Enter with unchanged text does nothing.
                        FilterItemChangedHandle();
                        string filterText = GetFilterText();
                        SetFilterText(filterText);
                        await ProvideGridData(filterText);
                    }
                }));
            }            
        }

        /// <summary>
        /// Copies on the grid's dispatcher, where the grid's view can be used.
        /// </summary>
        public async Task CopyToClipboard()
        {
            await Grid.Dispatcher.InvokeAsync(CopyToClipboardInternal);
        }

        private void CopyToClipboardInternal()
        {
            try
            {
                // The flag is set only for the copy and reset in finally, so it is false again
                // even when copying fails.
                LdataChangedOnDispatcher = true;
                Grid.View.ClipboardCopyWithHeaders = true;
                gridDataControl1.View.CopyToClipboard();
            }
            catch (Exception ex)
            {
                // A failed copy is logged and shown to the user with the resource message, and is
                // not passed to the caller.
                DesktopHelpers.LogException(this, ex, StaticRessources.CopyToClipBoardError);
            }
            finally
            {
                LdataChangedOnDispatcher = false;
            }
        }

        /// <summary>
        /// Raised while the grid copies to the clipboard.
        /// </summary>
        private bool LdataChangedOnDispatcher;

        /// <summary>
        /// Enter in the grid ends the entry of a filter.
        /// </summary>
        private static bool PreviewKeyDownCheck(KeyEventArgs e)
        {
            return e.Key == Key.Enter || e.Key == Key.Return;
        }

        /// <summary>
        /// The grid's filter text, empty when the grid is not filtered.
        /// </summary>
        private string GetFilterText()
        {
            return gridDataControl1.FilterString ?? string.Empty;
        }

        /// <summary>
        /// The filter text differs from the one last set (OriginalFiltertext).
        /// </summary>
        private bool IsFilterChanged()
        {
            // Both sides are trimmed and compared case-sensitively, and a null baseline counts as
            // empty. For example, " [A] = 1 " matches the baseline "[A] = 1", so nothing reloads.
            return !string.Equals(GetFilterText().Trim(), OriginalFiltertext ?? string.Empty, StringComparison.Ordinal);
        }

        /// <summary>
        /// A changed filter leaves no selected rows behind.
        /// </summary>
        private void FilterItemChangedHandle()
        {
            ClearSelection();
        }

        /// <summary>
        /// Reads the grid's rows again with its current filter and the filter text.
        /// </summary>
        private Task ProvideGridData(string filterText)
        {
            // Passes the grid's CurrentFilter along with the text, and both flags as false.
            return ApplyFilterAsync(CurrentFilter, filterText, false, false);
        }

        private static class DxLocalization
        {
            /// <summary>
            /// A filter text in the grid's filter language; the grid's filters are written in it
            /// already, so the text is passed on trimmed.
            /// </summary>
            public static string GetLocalizedEvaluatedString(string filterText)
            {
                // A null text becomes an empty string.
                return (filterText ?? string.Empty).Trim();
            }
        }

        private static class DesktopHelpers
        {
            /// <summary>
            /// Logs the error and shows the message to the user.
            /// </summary>
            public static void LogException(object sender, Exception ex, string message)
            {
                // The sender's runtime type is the target of the Log extension, and the message is
                // passed as the category at error level with showMessage set.
                sender.GetType().Log(ex, source: null, showMessage: true, level: LogLevel.Error, category: message);
            }
        }

        private static class StaticRessources
        {
            /// <summary>
            /// Reads the resource on each access.
            /// </summary>
            public static string CopyToClipBoardError => Properties.Resources.CopyToClipBoardError;
        }
    }

    /// <summary>
    /// Filters the rows of a queryable list by the comparisons of a filter: all of them must hold
    /// (Equal, Unequal, Contains, BeginsWith, EndsWith on the text of the row's property); the
    /// other kinds of comparison let every row pass.
    /// </summary>
    internal static class QueryableFilterExtensions
    {
        /// <summary>
        /// Returns source itself when there is nothing to compare. Otherwise it returns a lazy
        /// query: rows are tested when the result is enumerated, not when this method returns.
        /// </summary>
        public static IQueryable ApplyFilter(this IQueryable source, cFilter filter)
        {
            if (filter == null || filter.Comparisons == null || filter.Comparisons.Count == 0)
            {
                return source;
            }

            return source.Cast<object>().Where(row => filter.Comparisons.All(comparison => Matches(row, comparison))).AsQueryable();
        }

        private static bool Matches(object row, cFilterComparison comparison)
        {
            // A null row, a null or unknown field name and a missing property all return true, so
            // such comparisons never exclude a row.
            var property = row?.GetType().GetProperty(comparison.FieldName ?? string.Empty);
            if (property == null)
            {
                return true;
            }

            // Null values on either side become empty text. An empty comparison value therefore
            // passes Contains, BeginsWith and EndsWith for every row.
            string value = Convert.ToString(property.GetValue(row)) ?? string.Empty;
            string compared = Convert.ToString(comparison.ComparisonValue) ?? string.Empty;
            switch (comparison.Comparison)
            {
                case Velrinex.Types.eFieldComparison.Equal:
                    return string.Equals(value, compared, StringComparison.OrdinalIgnoreCase);
                case Velrinex.Types.eFieldComparison.Unequal:
                    return !string.Equals(value, compared, StringComparison.OrdinalIgnoreCase);
                case Velrinex.Types.eFieldComparison.Contains:
                    // Case is ignored. For example, value "Berlin" with "ER" passes Contains,
                    // "ber" passes BeginsWith, and "berlin" passes Equal.
                    return value.IndexOf(compared, StringComparison.OrdinalIgnoreCase) >= 0;
                case Velrinex.Types.eFieldComparison.BeginsWith:
                    return value.StartsWith(compared, StringComparison.OrdinalIgnoreCase);
                case Velrinex.Types.eFieldComparison.EndsWith:
                    return value.EndsWith(compared, StringComparison.OrdinalIgnoreCase);
                default:
                    return true;
            }
        }
    }
}
