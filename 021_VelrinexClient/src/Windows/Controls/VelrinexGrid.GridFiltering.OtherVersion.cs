/*
 * Applies a search to the grid's table and reloads it, using one of two paths. When a structured
 * filter is passed, it becomes the table's filter and the search is folded into it as a single
 * full-text condition. Without one, the search goes to the table's plain filter text. The busy
 * state and the IsFiltering flag frame the whole call, and the awaited refresh comes last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement,
            Windows.Controls.Classes.IReportUIGrid
    {
        #region Grid Middleware
        /// <summary>
        /// Applies the given filter text and filter to the grid and reloads it.
        /// </summary>
        public async Task GridFiltering(string filtertext, cFilter filter)
        {
            VelrinexGrid grid = this;

            try
            {
                grid.Log(string.Format("GridFiltering: {0}", filtertext), null, "Grid");

                grid.BusyState.Begin();
                // IsFiltering is reset in the finally block, so it stays true only while this call
                // runs, including across the awaited refresh.
                IsFiltering = true;

                // Keeps the raw search before formatting, lowercased and trimmed; for example "
                // Foo " is stored as "foo", and null stays null.
                grid.OriginalFiltertext = filtertext?.ToLower().Trim();

                // From here on, the formatted text is what reaches the table; OriginalFiltertext
                // keeps the unformatted one.
                filtertext = FormatFilterText(grid.FilterTextFormat, filtertext);

                if (filter != null)
                {
                    grid.IsFilteringList = true;
                    grid.ConnectorDataTable.Filter = filter;

                    // Walks backwards so removing an entry doesn't shift the items still to be
                    // visited. Every full-text condition is dropped, so a search from an earlier call
                    // never piles up.
                    for (var i = grid.ConnectorDataTable.Filter.Comparisons.Count - 1; i >= 0; i--)
                    {
                        var comparison = grid.ConnectorDataTable.Filter.Comparisons[i];
                        if (comparison.Comparison == eFieldComparison.FullText)
                            grid.ConnectorDataTable.Filter.Comparisons.Remove(comparison);
                    }

                    if (filtertext != null)
                    {
                        if (grid.ConnectorDataTable.Filter == null)
                            grid.ConnectorDataTable.Filter = new cFilter();

                        // The result of this predicate only controls the add below: if any
                        // remaining comparison satisfies it, the search adds no condition.
                        bool hasMatchingFilter = grid.ConnectorDataTable.Filter.Comparisons.Any(MatchesFilterComparison);

                        // An empty search adds no condition. The new full-text condition has no field
                        // name and no conjunction.
                        if (string.IsNullOrEmpty(filtertext) == false && hasMatchingFilter == false)
                        {
                            grid.ConnectorDataTable.Filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.NONE, "", eFieldComparison.FullText, filtertext));
                        }
                    }

                    // On this path the search is carried only by the full-text comparison, so the
                    // plain text is cleared.
                    grid.ConnectorDataTable.FilterText = null;
                }
                else
                {
                    grid.IsFilteringList = false;

                    // The original filter is restored only when the table has none, so a filter
                    // that is already set is kept.
                    if (grid.ConnectorDataTable.Filter == null && grid.OriginalFilter != null)
                        grid.ConnectorDataTable.Filter = grid.OriginalFilter;

                    grid.ConnectorDataTable.FilterText = filtertext;
                }

                // The list path has just cleared FilterText, so this cleanup can only run on the
                // plain-text path. The check uses IsEmptyComparison, but the removal uses the
                // separate HasEmptyComparisonValue predicate.
                if (string.IsNullOrEmpty(grid.ConnectorDataTable.FilterText) == false
                    && grid.ConnectorDataTable.Filter != null
                    && grid.ConnectorDataTable.Filter.Comparisons.Any(IsEmptyComparison))
                {
                    grid.ConnectorDataTable.Filter.Comparisons.RemoveAll(HasEmptyComparisonValue);
                }

                // The refresh is awaited inside try, so the finally block runs only after it
                // completes or throws.
                await grid.RefreshAsync(false, false);
            }
            finally
            {
                grid.BusyState.Message = null;
                IsFiltering = false;
            }
        }



        #endregion Grid Middleware
    }
}
