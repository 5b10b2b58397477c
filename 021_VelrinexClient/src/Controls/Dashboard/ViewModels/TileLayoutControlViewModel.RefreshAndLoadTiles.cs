/*
 * Reloads the data of dashboard tiles that can run queries and raises OnTilesRefreshed after the
 * loads finish. Errors inside either method's try block are logged, not rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// Tiles load one at a time; a failure ends the loop and skips OnTilesRefreshed.
        /// </summary>
        public async Task RefreshAllTiles()
        {
            this.LogDebug($"Refreshing all tiles of {DashboardName}");
            try
            {
                // The loop walks a list copied before the first await.
                foreach (var tile in tiles.Select(p => p.TileViewModel).OfType<QueryableTileViewModel>().ToList())
                {
                    this.LogDebug($"Refreshing tile {tile.TileName}");
                    await tile.LoadData();
                }
                OnTilesRefreshed();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        public async Task LoadTilesAsync()
        {
            var token = LoginManager.TokenSource.Token;
            // This sits outside the try, so a cancelled login token throws to the caller instead
            // of being logged.
            token.ThrowIfCancellationRequested();
            try
            {
                // Every selected tile's LoadData starts here at once, before any is awaited.
                var refreshTasks = tiles.Where(IsRefreshable)
                    .Select(p => p.TileViewModel)
                    .OfType<QueryableTileViewModel>()
                    .Where(tile => true)
                    .ToList()
                    .Select(tile => tile.LoadData())
                    .Cast<Task>()
                    .ToList();
                // If any load fails, OnTilesRefreshed is skipped.
                await Task.WhenAll(refreshTasks);
                OnTilesRefreshed();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }
    }
}
