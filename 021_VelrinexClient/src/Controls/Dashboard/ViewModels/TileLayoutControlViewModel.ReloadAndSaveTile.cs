/*
 * Reloads all tiles in the layout concurrently and logs the elapsed time, and saves one tile model
 * through this view model's connector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Windows.Controls.Helpers;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
	public partial class TileLayoutControlViewModel : ModelBase
	{
		public async Task ReloadTilesAsync(bool force = true)
		{
			Stopwatch stopWatch = Stopwatch.StartNew();
			LogWriter.LogDebug(this, "<unreadable>", null, "ReloadTilesAsync");

			// ToList starts every reload before awaiting, so tiles reload in parallel; an empty
			// list completes at once.
			List<Task> reloadTiles = tiles.Select((TileControlViewModel b) => b.ReloadTileAsync(force)).ToList<Task>();
			await Task.WhenAll(reloadTiles);

			// Elapsed time reflects the slowest tile, not the sum.
			LogWriter.LogWarning(this, $"End ReloadTilesAsync. Calculation time: {stopWatch.ElapsedMilliseconds}ms", null, "ReloadTilesAsync");
		}

		public async Task SaveTileAsync(TileModel tile)
		{
			await tile.WriteToDatabase(this.Connector);
		}
	}
}
