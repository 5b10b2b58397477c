using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// Takes over the dashboard model and creates the tiles and variables from it.
        /// </summary>
        /// <param name="value">The dashboard model to display.</param>
        private async Task InitializeTileLayoutControlViewModel(Models.DashboardModel value)
        {
            this.currentDashboard = value;
            // Raised before tiles and variables exist, so bindings on Model update before the
            // tiles are built.
            OnPropertyChanged(nameof(Model));

            // ... and load and create all tiles and variables to display.
            await CreateTilesAndVariablesFromModel();
        }

        #region Methods

        /// <summary>
        /// Reloads the data of all refreshable tiles and updates their visualization.
        /// </summary>
        public async Task RunDataReload()
        {
            // Only tile contents that are RefreshableTileViewModel are reloaded; other tiles are
            // skipped. Tiles reload one after another, each awaited before the next starts.
            foreach (var tile in tiles.Select(SelectTileContent).OfType<RefreshableTileViewModel>())
            {
                // ConfigureAwait(false) lets the remaining reloads continue off the UI thread, so
                // code after this await must not touch WPF objects directly.
                await TileHelper.LoadDataAndUpdateVisualizationAction(tile).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes the current variables and tile parameters back into the dashboard model.
        /// </summary>
        public async Task UpdateVariables()
        {
            // Variables are refreshed first so the values written into the model are current.
            await RefreshGlobalVariables();

            // Collect model-variables
            if (GlobalVariables != null)
                Model.Variables = GlobalVariables.Select(MapVariableNameWithValue).ToList();

            // Collect tile-parameters
            if (Tiles != null)
            {
                // Only tiles passing HasMatchingTileName are written; the others are dropped from
                // TileParameters, since the list is replaced, not merged.
                var namedTiles = Tiles.Where(HasMatchingTileName);
                Model.TileParameters = namedTiles.Select(BuildTileTuple).ToList();
            }

            Model.Connector = Connector;
        }
        #endregion
    }
}
