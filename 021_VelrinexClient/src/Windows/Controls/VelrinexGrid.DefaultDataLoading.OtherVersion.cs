/*
 * Loads a grid's rows into a server data table, using a filter built from dashboard variables
 * (when a variable handler exists), the grid's active filters and a free-text search term. It
 * first resolves the filter, then merges the search text into one comparison with an empty field
 * name. Finally it asks the data table to load with that filter, the grid's sort order and its
 * column set. It returns false without loading when the variable-based filter ends up empty, and
 * true after a load.
 */
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// The caller's data table is filled in place; the result only tells whether a load was
        /// started.
        /// </summary>
        private async Task<bool> GridHandlerDefaultDataLoading(cFilter myCleanFilter, string filterText, ServerConnectorDataTable connectorDataTable)
        {
            VelrinexGrid grid = this;
            // Without a variable handler this empty filter is used and myCleanFilter is not read,
            // so the search text becomes the only comparison.
            cFilter filter = new cFilter();
            if (grid.myComponents.DashboardVariableHandler != null)
            {
                IEnumerable<DashboardVariableModel> variables = await grid.Connector.LoadDashboardVariables(grid.Connector.GetObjectId(grid.ObjectName));
                ObservableCollectionWithElementChange<DashboardVariableWithValueViewModel> allVariables = grid.myComponents.DashboardVariableHandler.MyDashboardVariables.Value;
                // The current variable view models are converted to value models and combined with
                // the stored variable definitions and the clean filter.
                FinalFilterWithVariablesModel filterModel = await DashboardFilterSearcher.CreateFinalFilterWithVariablesModel(myCleanFilter, variables, allVariables.Select<DashboardVariableWithValueViewModel, DashboardVariableWithValueModel>((DashboardVariableWithValueViewModel x) => new DashboardVariableWithValueModel(x)), grid.Connector);
                filterModel.Filter = grid.ApplyActiveFilters(filterModel.Filter);
                filter = filterModel.Filter;
                // An empty variable-based filter stops the load here, before any search text is
                // added.
                if (filter == null || !filter.Comparisons.Any())
                {
                    return false;
                }
            }
            // A comparison with an empty field name carries the search; for example FilterText
            // "abc" plus filterText "de" gives Contains "abcde".
            if (!filter.Comparisons.Any((cFilterComparison elem) => string.IsNullOrEmpty(elem.FieldName)))
            {
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, string.Empty, eFieldComparison.Contains, grid.FilterText + filterText));
            }
            else
            {
                // Single throws if more than one such comparison exists, so the filter must hold
                // at most one.
                filter.Comparisons.Single((cFilterComparison elem) => string.IsNullOrEmpty(elem.FieldName)).ComparisonValue = grid.FilterText + filterText;
            }
            ServerConnectorDataTable gridColumns = grid.myComponents.GridCore.GridColumns;
            cOrderBy orderBy = grid.GetActiveGridOrderBy();
            cFilter cFilter = filter != null && filter.Comparisons.Any() ? filter : null;
            // Detail grids load without a sort order.
            cOrderBy cOrderBy = grid.GridType == GridType.Detail ? null : orderBy;
            await connectorDataTable.LoadListExtended(cFilter, cOrderBy, gridColumns);
            return true;
        }
    }
}
