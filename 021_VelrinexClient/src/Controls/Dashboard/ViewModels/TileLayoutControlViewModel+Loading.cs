/*
 * Rebuilds the dashboard's variables and tile view models from DashboardModel. It first sends the
 * tile lookup, the all-variables lookup and one lookup per model variable together in a single
 * Connector.ExecuteAsync call. It then starts loading tasks on the existing refreshable tiles and
 * clears all four collections. Next it re-adds the model's variables and creates one tile view
 * model per TileNames entry, optionally loading their data. isReloading is set during the rebuild
 * and cleared in finally, and ReloadLayoutFinished is raised on each path that returns normally,
 * including the two early returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// loadTileData only decides whether LoadTilesAsync runs after the tiles are built; tiles
        /// are created and the view layout copied either way.
        /// </summary>
        public async Task ReloadLayout(bool loadTileData)
        {
            // Times the whole reload for the closing info log; the early returns skip that log, so
            // they are not timed.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            this.LogDebug(
                $"{SingletonHolder635.anLZAN2gR(175126, SingletonHolder635.SharedInstance1)}{DashboardName}{SingletonHolder635.anLZAN2gR(175180, SingletonHolder635.SharedInstance1)}{loadTileData}",
                null, SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

            // With no model nothing is requested or cleared, so the current tiles and variables
            // stay as they are.
            if (DashboardModel == null)
            {
                ReloadLayoutFinished?.Invoke(this, new RoutedEventArgs());
                return;
            }

            // Item2 of each TileNames tuple is the tile key sent to the server; a null TileNames
            // gives an empty key sequence, so the tile request is still built and sent.
            IEnumerable<string> tileKeys = DashboardModel.TileNames != null
                ? DashboardModel.TileNames.Select(a => a.Item2)
                : new List<string>();

            var tileRequest = TileModel.GetTilesByNamesMethod(Connector, tileKeys);
            var variableRequest =
                DashboardVariableModel.GetAllVariablesMethod(Connector, SingletonHolder635.anLZAN2gR(21458, SingletonHolder635.SharedInstance1));

            // The requests are batched so one ExecuteAsync call covers them all; for example a
            // model with three variables sends five requests: tiles, all variables, and one per
            // variable.
            List<IServerMethod> preloadingRequests = new List<IServerMethod>();
            preloadingRequests.Add(tileRequest);
            preloadingRequests.Add(variableRequest);
            if (DashboardModel.VariableNamesWithValues != null)
            {
                foreach (VariableNameWithValueModel variable in DashboardModel.VariableNamesWithValues)
                    preloadingRequests.Add(DashboardVariableModel.GetVariableByNameMethod(Connector, variable.VariableName,
                        SingletonHolder635.anLZAN2gR(21458, SingletonHolder635.SharedInstance1)));
            }

            await Connector.ExecuteAsync(preloadingRequests.ToArray());

            // Read only after ExecuteAsync has run the batch, since the request objects are built
            // before they are executed.
            IEnumerable<TileModel> tileModels = tileRequest.Result;
            _ = variableRequest.Result;

            // Runs over the tiles from the previous load, before they are cleared below; the
            // returned tasks are discarded rather than awaited, so the reload does not wait for
            // them.
            foreach (var rfTvm in tiles.Select(a => a.TileViewModel).OfType<RefreshableTileViewModel>())
            {
                _ = rfTvm.GetTileLoadingTask();
            }

            this.LogDebug(SingletonHolder635.anLZAN2gR(175262, SingletonHolder635.SharedInstance1), null,
                SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

            // From here the finally block guarantees isReloading is reset, whether the rebuild
            // returns early, finishes or throws.
            isReloading = true;
            try
            {
                // tiles holds every created tile and Tiles only the visible subset; both are
                // emptied together with Variables and UsedVariables, and UsedVariables is not
                // refilled in this method.
                Variables.Clear();
                UsedVariables.Clear();
                tiles.Clear();
                Tiles.Clear();

                this.LogDebug(SingletonHolder635.anLZAN2gR(175330, SingletonHolder635.SharedInstance1), null,
                    SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

                // Variables are added one by one in model order, each awaited, so all of them
                // exist before any tile is created.
                if (DashboardModel.VariableNamesWithValues != null && DashboardModel.VariableNamesWithValues.Any())
                {
                    foreach (VariableNameWithValueModel variable in DashboardModel.VariableNamesWithValues)
                        await addVariable(variable.VariableName, variable.Value);
                }

                // Returning here still runs the finally block, but it skips CopyViewLayoutToTiles and the
                // timing log. The finished handler is raised so that callers waiting on it still
                // get the signal.
                if (DashboardModel?.TileNames == null || DashboardModel.TileNames.Count == 0)
                {
                    ReloadLayoutFinished?.Invoke(this, new RoutedEventArgs());
                    return;
                }

                this.LogDebug(SingletonHolder635.anLZAN2gR(175366, SingletonHolder635.SharedInstance1), null,
                    SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

                // The loading flag lasts for tile creation and the optional data load only. It is
                // disposed before CopyViewLayoutToTiles runs.
                using (loadingFlag = new GenericFlag<bool>(false, true))
                {
                    // tileCounter counts every entry, including ones that produce no tile, so with
                    // four entries isReloading is cleared before the fourth even if an earlier one
                    // was skipped.
                    int tileCount = DashboardModel.TileNames.Count;
                    int tileCounter = 0;

                    foreach (Tuple<string, string, bool> tileEntry in DashboardModel.TileNames)
                    {
                        tileCounter++;
                        // isReloading is cleared just before the last tile is created, so only
                        // that final FromModelAsync call runs with the flag already false.
                        // The finally block clears it again for the early-return and exception
                        // paths.
                        if (tileCounter == tileCount)
                            isReloading = false;

                        this.LogDebug(
                            $"{SingletonHolder635.anLZAN2gR(175404, SingletonHolder635.SharedInstance1)}{tileCounter}{SingletonHolder635.anLZAN2gR(16678, SingletonHolder635.SharedInstance1)}{tileCount}{SingletonHolder635.anLZAN2gR(94244, SingletonHolder635.SharedInstance1)}{tileEntry.Item1}",
                            null, SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

                        // SingleOrDefault throws if the server returns two models with the same
                        // key. If none matches, null is passed and FromModelAsync returns null
                        // for it.
                        TileControlViewModel tvm = await FromModelAsync(
                            tileModels.SingleOrDefault(a => a.TileName == tileEntry.Item2),
                            tileEntry.Item2, tileEntry.Item3, false);

                        // A skipped entry still counts toward tileCounter but is not added to
                        // tiles, so the final tiles.Count can be lower than tileCount.
                        if (tvm == null)
                        {
                            this.LogWarning(
                                $"{SingletonHolder635.anLZAN2gR(175436, SingletonHolder635.SharedInstance1)}{tileCounter}{SingletonHolder635.anLZAN2gR(16678, SingletonHolder635.SharedInstance1)}{tileCount}{SingletonHolder635.anLZAN2gR(94244, SingletonHolder635.SharedInstance1)}{tileEntry.Item1}{SingletonHolder635.anLZAN2gR(175492, SingletonHolder635.SharedInstance1)}",
                                null, SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));
                            continue;
                        }

                        tiles.Add(tvm);
                        // Every created tile goes into tiles, but only those passing IsTileVisible
                        // also go into Tiles.
                        if (IsTileVisible(tvm))
                            Tiles.Add(tvm);
                    }

                    this.LogDebug(SingletonHolder635.anLZAN2gR(175550, SingletonHolder635.SharedInstance1), null,
                        SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

                    // LoadTilesAsync runs inside the using block, while loadingFlag is still alive
                    // and after every tile has been added.
                    if (loadTileData)
                    {
                        this.LogDebug(SingletonHolder635.anLZAN2gR(175598, SingletonHolder635.SharedInstance1), null,
                            SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));
                        await LoadTilesAsync();
                        this.LogDebug(SingletonHolder635.anLZAN2gR(175642, SingletonHolder635.SharedInstance1), null,
                            SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));
                    }
                }
            }
            finally
            {
                // Also covers the case where the last tile entry was never reached because of an
                // early return or an exception.
                isReloading = false;
            }

            // Reports tiles.Count, which counts every created tile, visible or not.
            this.LogDebug(
                $"{SingletonHolder635.anLZAN2gR(77040, SingletonHolder635.SharedInstance1)}{tiles.Count}{SingletonHolder635.anLZAN2gR(175696, SingletonHolder635.SharedInstance1)}",
                null, SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));

            // CopyViewLayoutToTiles runs whether or not tile data was loaded above.
            CopyViewLayoutToTiles();

            // Raised only after CopyViewLayoutToTiles, so handlers run once the rebuilt tiles have
            // received the view layout.
            ReloadLayoutFinished?.Invoke(this, new RoutedEventArgs());

            // The elapsed time includes the batched server round-trip, variable re-adding, tile
            // creation and, when requested, the data load.
            this.LogInfo(
                $"{SingletonHolder635.anLZAN2gR(175714, SingletonHolder635.SharedInstance1)}{DashboardName}{SingletonHolder635.anLZAN2gR(93824, SingletonHolder635.SharedInstance1)}{stopwatch.ElapsedMilliseconds}{SingletonHolder635.anLZAN2gR(78014, SingletonHolder635.SharedInstance1)}",
                null, SingletonHolder635.anLZAN2gR(175234, SingletonHolder635.SharedInstance1));
        }
    }
}
