/*
 * Abstract base for the chart tiles; it adds no members to QueryableTileModel.
 */
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
	public abstract class ChartModel : QueryableTileModel
	{
		protected ChartModel() : base() { }

		protected ChartModel(TileModel model) : base(model) { }
	}
}
