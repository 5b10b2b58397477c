/*
 * Adds tile refreshing and tile filter predicates to the dashboard layout view model.
 * EnableAutoRefresh starts timers on refreshable tiles. Refresh loads data for every queryable
 * tile at once, with started and finished events around it. The private predicates test tiles
 * against the search text, against refreshability and against variable use by other tiles.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        public void EnableAutoRefresh()
        {
            // OfType keeps only refreshable tile view models, so other tile kinds and null view
            // models get no timer.
            var refreshableTiles =
                tiles.Select(lt => lt.TileViewModel)
                    .OfType<RefreshableTileViewModel>();

            foreach (var refreshableTile in refreshableTiles)
            {
                refreshableTile.EnableTimer();
            }
        }

        public void DisableAutoRefresh()
        {
        }

        public async Task Refresh()
        {
            var queryableTiles = AllQueryableTiles;

            // The tiles refresh concurrently. WhenAll finishes only after every refresh ends and
            // faults if any of them failed; the finished event is raised in both cases.
            RefreshStarted?.Invoke(this, new System.Windows.RoutedEventArgs());
            try
            {
                await Task.WhenAll(queryableTiles.Select(tileViewModel => tileViewModel.LoadData(false)));
            }
            finally
            {
                RefreshFinished?.Invoke(this, new System.Windows.RoutedEventArgs());
            }
        }

        #region StaticConfiguration

        /// <summary>
        /// Runs once per type before first use, so the type marker and the shared lock object exist
        /// before any instance code reads them.
        /// </summary>
        static TileLayoutControlViewModel()
        {
            ViewModelType = typeof(TileLayoutControlViewModel);
            syncRoot = new object();
        }

        #endregion StaticConfiguration

        #region Service

        internal async Task RefreshByGuid(string guid)
        {
        }

        #endregion Service

        #region tilesthings

        /// <summary>
        /// Only the tile's fields are lowercased, so filterText must already be lower case to
        /// match; e.g. caption "Sales Total" and filter "sales" match.
        /// </summary>
        private bool MatchesSearchText(TileControlViewModel t)
        {
            var temp = t.TileViewModel;
            if (null == temp)
            {
                return false;
            }

            return temp.TileName.ToLower().Contains(filterText)
                || temp.TileCaption.ToLower().Contains(filterText)
                || temp.Description.ToLower().Contains(filterText);
        }

        /// <summary>
        /// While the connector is offline every tile counts as refreshable, whatever its model flag
        /// says.
        /// </summary>
        private bool IsRefreshable(TileControlViewModel t)
        {
            if (Connector.IsOffline)
            {
                return true;
            }

            if (t.TileViewModel.TileModel.IsRefreshable)
            {
                return true;
            }

            return t.TileName.ToLower() == "".ToLower();
        }

        /// <summary>
        /// The pair's own tile is excluded, so this is true only when another tile still uses a
        /// variable with the same name.
        /// </summary>
        private bool HasUsedVariable(TileVariablePair<TileControlViewModel, UsedVariableModel> x)
        {
            return tiles.Where(t => t != x.tileControlViewModel).Any(y => y.TileViewModel.UsedVariables.Any(uvn => uvn.VariableName == x.variableToDelete.VariableName));
        }

        private bool IsVariableUnused(UsedVariableModel a)
        {
            // A variable whose name matches a dashboard variable is never treated as unused.
            if (!Variables.All(dv => dv.Name != a.VariableName))
            {
                return false;
            }

            return !a.VariableName.StartsWith("");
        }

        #endregion tilesthings
    }
}
