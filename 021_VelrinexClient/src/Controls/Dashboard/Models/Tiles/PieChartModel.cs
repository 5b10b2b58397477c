/*
 * Pie chart tile that keeps all of ChartModel's behaviour and only sets its tile type to PieChart
 * during initialization.
 */
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    public class PieChartModel : ChartModel
    {
        public PieChartModel() : base()
        {
        }

        public PieChartModel(TileModel model) : base(model)
        {
        }

        protected override void Initialization()
        {
            TileType = Enumerables.TileType.PieChart;

        }
    }
}
