/*
 * Turns a stored tile model into the matching dashboard tile view model. GetTileViewModel
 * delegates to CreateViewModel, which switches on the model's tile type and builds the view model
 * with the shared parent and layout control. For data-driven tiles it also awaits a first load
 * when loadData is set. Afterwards any refreshable result has its timer enabled.
 */
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.Factory
{
	public static class TileViewModelFactory
	{
		public static async Task<TileViewModelBase> GetTileViewModel(TileModel tileModel, IParent parent,
			TileLayoutControlViewModel layoutControl, bool loadData = true)
		{
			var tileViewModel = await CreateViewModel(tileModel, parent, layoutControl, loadData);

			// This runs after CreateViewModel has awaited the first load, so when loadData is true
			// the timer is switched on only for a view model whose initial load has completed.
			if (tileViewModel is RefreshableTileViewModel refreshableTileViewModel)
				refreshableTileViewModel.EnableTimer();

			return tileViewModel;
		}

		private static async Task<TileViewModelBase> CreateViewModel(TileModel tileModel, IParent parent,
			TileLayoutControlViewModel layoutControl, bool loadData)
		{
			TileViewModelBase tileViewModel = null;

			// The tile kind comes from the model's tile type, not from its runtime class.
			var type = tileModel.TileType.Type;

			switch (type)
			{
				case TileType.Dashboard:
					// Dashboard tiles are built without a load step, whatever loadData says.
					tileViewModel = new DashboardViewModel(tileModel as DashboardTileModel, parent, layoutControl);
					break;
				// Data tiles share one pattern: construct, then await LoadData(false) only when
				// loadData is true, so with loadData false the tile is returned without its data.
				// Each 'as' cast passes null to the constructor when the model's class does not
				// match the type.
				case TileType.KPI:
				{
					var kpiViewModel = new KpiViewModel(tileModel as KpiModel, parent, layoutControl);
					if (loadData)
						await kpiViewModel.LoadData(false);

					tileViewModel = kpiViewModel;
					break;
				}
				case TileType.PieChart:
				{
					var pieChartViewModel = new PieChartViewModel(tileModel as ChartModel, parent, layoutControl);
					if (loadData)
						await pieChartViewModel.LoadData(false);

					tileViewModel = pieChartViewModel;
					break;
				}
				case TileType.BarChart:
				{
					var barChartViewModel = new BarChartViewModel(tileModel as ChartModel, parent, layoutControl);
					if (loadData)
						await barChartViewModel.LoadData(false);

					tileViewModel = barChartViewModel;
					break;
				}
				case TileType.List:
				{
					var listViewModel = new ListViewModel(tileModel as ListModel, parent, layoutControl);
					if (loadData)
						await listViewModel.LoadData(false);

					tileViewModel = listViewModel;
					break;
				}
				case TileType.ObjectLinkList:
					tileViewModel = null;
					break;
				case TileType.Report:
					tileViewModel = null;
					break;
				case TileType.PivotGrid:
					tileViewModel = null;
					break;
				case TileType.ObjectInfo:
				{
					var objectInfoViewModel = new ObjectInfoViewModel(tileModel as ObjectInfoModel, parent, layoutControl);
					if (loadData)
						await objectInfoViewModel.LoadData(false);

					tileViewModel = objectInfoViewModel;
					break;
				}
				case TileType.ActionButton:
					// Action buttons take the base TileModel without a cast and load no data.
					tileViewModel = new ActionButtonViewModel(tileModel, parent, layoutControl);
					break;
				case TileType.FunnelChart:
				{
					var funnelViewModel = new FunnelChartViewModel(tileModel as FunnelChartModel, parent, layoutControl);
					if (loadData)
						await funnelViewModel.LoadData(false);

					tileViewModel = funnelViewModel;
					break;
				}
			}

			return tileViewModel;
		}
	}
}
