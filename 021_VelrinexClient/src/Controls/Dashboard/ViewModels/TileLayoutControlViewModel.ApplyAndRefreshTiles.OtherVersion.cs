/*
 * Keeps the dashboard's tiles and variables in step with stored data. ApplyTileChangesAsync
 * applies each pending change to its tile, re-running a list tile's query first when that tile
 * already has data. LoadVariableAsync falls back to the dashboard being edited and passes it to
 * ApplyDashboard, or shows a message when there is none. RefreshTilesAsync reads the dashboard's
 * variable definitions from the server and turns each of the dashboard's variables into a name,
 * value and resolved flag. It then loads and refreshes every tile except line charts with that
 * list.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        private async Task ApplyTileChangesAsync()
        {
            foreach (var changedTile in ChangedTiles)
            {
                // Tiles are matched on Guid, and a change whose tile is not in the collection is
                // skipped. SingleOrDefault throws if two tiles share one Guid.
                var tile = tiles.SingleOrDefault(q => q.Guid == changedTile.TileId);
                if (tile is null)
                {
                    continue;
                }

                var listViewModel = tile.Content as ListViewModel;
                // Only a list tile whose data is already loaded re-runs its query. The query runs
                // before Update applies the changed model with the current edit mode.
                if (listViewModel is not null && listViewModel.IsDataLoaded)
                {
                    await listViewModel.Query.ExecuteAsync(dashboardManager, true);
                }

                tile.Update(changedTile.Model, IsEditMode);
                tile.IsSelected = changedTile.IsSelected;
            }
        }

        public async Task LoadVariableAsync(DashboardModel dashboard)
        {
            if (dashboardManager is null)
            {
                return;
            }

            // A null argument means the dashboard currently being edited. If the manager has none
            // either, the user gets the missing-dashboard message.
            if (dashboard is null)
            {
                dashboard = await dashboardManager.GetEditingDashboardAsync();
            }

            if (dashboard is not null)
            {
                dashboard.RaisePropertyChanged("dashboard-property");
                await ApplyDashboard(dashboard);
            }
            else
            {
                await ShowMessageAsync("dashboard-missing");
            }
        }

        public async Task RefreshTilesAsync(bool loadTileData)
        {
            // These delegates are bound to the server's generic dataset call, one per result type,
            // and each takes the SQL text built below.
            OpenDataSetMethodWithResult<IEnumerable<TileModel>> openTileDataSet = __Context.Server.OpenDataSetWithResult<IEnumerable<TileModel>>;
            OpenDataSetMethodWithResult<List<DashboardVariableModel>> openVariableDataSet = __Context.Server.OpenDataSetWithResult<List<DashboardVariableModel>>;

            // Nothing is refreshed unless a dashboard is being edited, because the parameters come
            // from its VariableNames.
            var editingDashboardAsync = await dashboardManager.GetEditingDashboardAsync();
            if (editingDashboardAsync != null)
            {
                // Each entry holds the variable name, its value and whether that value was
                // resolved from a reference list. The flag is false when the raw value is passed
                // through.
                var loadDataSetParameters = new List<Tuple<string, string, bool>>();

                var dashboardTiles = (await openTileDataSet(TileModel.GetTilesForDashboardSql(DashboardId))).ToList();

                var dashboardVariables = (await openVariableDataSet(VariableModel.GetVarialbesForDashBoardSql(DashboardId))).ToList();

                foreach (var variableNameWithValueModel in editingDashboardAsync.VariableNames)
                {
                    var found = new Common.Utils.Helpers.GenericFlag<bool>();
                    // A name that appears more than once in the dashboard's own list is not
                    // resolved: its raw value is added unresolved and the loop moves on to the
                    // next variable.
                    var isDuplicateName = editingDashboardAsync.VariableNames.Select(q => q.VariableName).Count(q => string.Equals(variableNameWithValueModel.VariableName, q, StringComparison.InvariantCultureIgnoreCase)) > 1;
                    if (isDuplicateName)
                    {
                        loadDataSetParameters.Add(new Tuple<string, string, bool>(variableNameWithValueModel.VariableName, variableNameWithValueModel.VariableValue, false));
                        continue;
                    }

                    foreach (var variable in dashboardVariables)
                    {
                        var namesMatch = string.Equals(variableNameWithValueModel.VariableName, variable.VariableName, StringComparison.InvariantCultureIgnoreCase);
                        if (namesMatch)
                        {
                            found.Value = true;

                            var variableAsList = variable.Variable as List<VariableReferenceModel>;
                            var isReferenceList = variableAsList is not null;
                            if (isReferenceList)
                            {
                                // The value is picked in this order: the entry equal to the given
                                // value, else the single default, else the first entry. Given B
                                // with entries A (default) and B, B is used. Given Z, A is used.
                                // With no default the first value is used, or null for an empty
                                // list. More than one match throws.
                                var variableReferenceModel = variableAsList.SingleOrDefault(q => q.VariableValue == variableNameWithValueModel.VariableValue) ?? variableAsList.SingleOrDefault(q => q.IsDefault);
                                var variableReferenceValue = variableReferenceModel is null ? variableAsList.FirstOrDefault()?.VariableValue : variableReferenceModel.VariableValue;

                                loadDataSetParameters.Add(new Tuple<string, string, bool>(variableNameWithValueModel.VariableName, variableReferenceValue, true));
                            }
                            // A matched variable that is not a reference list adds no parameter at
                            // all.
                            break;
                        }
                    }

                    // A variable with no definition of the same name, compared case-insensitively,
                    // passes its raw value through unresolved.
                    if (found.Value)
                    {
                        continue;
                    }
                    loadDataSetParameters.Add(new Tuple<string, string, bool>(variableNameWithValueModel.VariableName, variableNameWithValueModel.VariableValue, false));
                }

                var totalMilliseconds = Stopwatch.StartNew();

                foreach (var tileControlViewModel in this.Tiles)
                {
                    var isLineChart = tileControlViewModel.TileViewModel is LineChartViewModel;
                    if (isLineChart)
                    {
                        continue;
                    }
                    // For tiles that are not lists this is null and is passed on as is. Every tile
                    // receives the same parameter list.
                    var listViewModel = (tileControlViewModel.TileViewModel as ListViewModel);

                    await ((tileControlViewModel as TileControlViewModel)!).LoadTileDataAsync(listViewModel, loadTileData, false, loadDataSetParameters);

                    // Tiles are handled one at a time, and each refresh waits until that tile's
                    // data load has finished.
                    await tileControlViewModel.RefreshAsync();
                }
            }
        }
    }
}
