/*
 * Builds the layout entries for dashboard tiles. A tile name is looked up as a model through the
 * layout's Connector. The factory then creates the tile's view model, giving it ParentObject and
 * this layout. The result is wrapped in a TileControlViewModel that holds the group header, the
 * flow break and the size.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

using Common.Logging;

using DevExpress.Mvvm;

using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Factory;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Windows.Controls.Helpers;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// Returns null when GetTileByName finds no model for the name; a tile that is found is
        /// always built with loadData set to true.
        /// </summary>
        private async Task<TileControlViewModel> FromModelAsync(string tileName, string group, bool groupBreak)
        {
            TileControlViewModel result = null;
            var tileModel = await TileModel.GetTileByName(Connector, tileName);
            if (tileModel != null)
            {
                result = await FromModelAsync(tileModel, group, groupBreak, true);
            }
            return result;
        }
        private async Task<TileControlViewModel> FromModelAsync(TileModel tileModel, string group, bool groupBreak, bool loadData)
        {
            TileControlViewModel result = null;
            // A null model gives a null result, so callers of either overload must allow for null.
            if (tileModel != null)
            {
                // LayoutControl is set again after GetTileViewModel returns; the factory already hands
                // the layout to the tile's constructor.
                var tileViewModel = await TileViewModelFactory.GetTileViewModel(tileModel, ParentObject, this, loadData);
                tileViewModel.LayoutControl = this;
                // The wrapper's Size is copied from the tile view model's TileSize as the factory
                // set it.
                var tileControlViewModel = new TileControlViewModel
                {
                    IsFlowBreak = groupBreak,
                    TileViewModel = tileViewModel,
                    Size = tileViewModel.TileSize
                };
                tileControlViewModel.GroupHeader = group;
                result = tileControlViewModel;
            }
            return result;
        }
    }
}
