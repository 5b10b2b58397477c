/*
 * Opens the grid's server-backed table for a search text by pruning the caller's filter and the
 * grid's combined filter, optionally resolving report variables into a final filter, and passing
 * the result to the connector. The caller's filter, possibly pruned, is then assigned to the
 * connector once opening completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task Format(string filterText, cFilter filter, ServerConnectorDataTable connectorDataTable)
        {
            // One evaluator holding the search text feeds both match checks below.
            var evaluator = new ComparisonEvaluator { FilterValue = filterText };
            var combinedFilter = GetCombinedFilter(filter);

            // Pruning runs only when at least one comparison matches the search text; the filter
            // object itself is changed in place.
            if (filter != null && filter.Comparisons.Any(evaluator.IsComparisonMatch))
            {
                filter.Comparisons.RemoveAll(DelegateCache.SingletonInstance.IsEmptyComparison);
            }
            if (combinedFilter != null && combinedFilter.FilterDescriptions.Any(evaluator.HasComparisonMatch))
            {
                combinedFilter.FilterDescriptions.RemoveAll(DelegateCache.SingletonInstance.IsUnsetComparison);
            }

            var orderBy = _lastOrderByFromLink;
            var dataTable = _myTable;
            // A combined filter with zero descriptions becomes null, so it is treated the same as
            // having no filter.
            var activeFilter = combinedFilter != null && combinedFilter.FilterDescriptions.Count != 0 ? combinedFilter : null;

            // Without a view model, variables are skipped and the filter from above is used as is.
            if (_viewModel != null)
            {
                IEnumerable<DashboardVariableModel> variables = await VariableHelper.GetVariablesAsync(Connector, Connector.GetReportReference(ReportName));
                FinalFilterWithVariablesModel finalFilter = await VariableHelper.GetFinalFilterAsync(activeFilter, variables, _viewModel.Variables.Select(DelegateCache.SingletonInstance.ToVariableModel), Connector);
                // The variable-resolved filter is combined again and replaces activeFilter, so it
                // may now be null or empty.
                finalFilter.Filter = GetCombinedFilter(finalFilter.Filter);
                activeFilter = finalFilter.Filter;
            }

            // The emptiness check is repeated because the variable step can yield a filter with no
            // descriptions, which is passed as null.
            await connectorDataTable.Open(activeFilter != null && activeFilter.FilterDescriptions.Any() ? activeFilter : null, orderBy, dataTable);
            // This is the caller's filter, not activeFilter, and it is set only after Open
            // finishes.
            connectorDataTable.Filter = filter;
        }

    }
}
