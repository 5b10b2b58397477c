/*
 * Tile that refers to another dashboard through SelectedDashboard, which is named SDN in JSON. Its
 * Initialization override tags it as a Dashboard tile.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Newtonsoft.Json;
using System;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    public class DashboardTileModel : TileModel
    {
		private SettingObjectModel selectedDashboard;
		[JsonProperty("SDN")]
		public SettingObjectModel SelectedDashboard { get => selectedDashboard; set => selectedDashboard = value; }

		public DashboardTileModel() : base() { }

		public DashboardTileModel(TileModel model) : base(model)
		{
			// A source of any other tile kind leaves SelectedDashboard unset.
			if(model is DashboardTileModel tmodel)
			{
				SelectedDashboard = tmodel.SelectedDashboard;
			}
		}

		protected override void Initialization()
		{
			TileType = Enumerables.TileType.Dashboard;
		}
	}
}
