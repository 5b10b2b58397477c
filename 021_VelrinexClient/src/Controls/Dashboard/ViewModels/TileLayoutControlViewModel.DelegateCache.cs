using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        /// <summary>
        /// The selectors the layout hands to its LINQ queries, kept in one shared instance.
        /// </summary>
        private sealed class DelegateCache
        {
            public static readonly DelegateCache Instance2 = new DelegateCache();

            /// <summary>
            /// The tile view model a layout entry shows.
            /// </summary>
            public TileViewModelBase SelectTileBaseModel(TileControlViewModel tile)
            {
                return tile.TileViewModel;
            }

            /// <summary>
            /// The variable (with its value) a dashboard variable view model shows.
            /// </summary>
            public Models.VariableModels.DashboardVariableWithValueModel ToVariableModel(DashboardVariables.DashboardVariableWithValueViewModel variable)
            {
                return variable.VariableModel;
            }
        }
    }
}
