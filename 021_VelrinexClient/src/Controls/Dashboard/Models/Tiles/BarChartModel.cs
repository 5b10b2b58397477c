/*
 * Sets TileType in its Initialization override to mark a chart tile as a bar chart, adding no data
 * of its own.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    public class BarChartModel : ChartModel
	{
		public BarChartModel() { }

		public BarChartModel(TileModel model) : base(model)
		{
		}

		protected override void Initialization()
		{
			TileType = Enumerables.TileType.BarChart;
		}
	}
}
