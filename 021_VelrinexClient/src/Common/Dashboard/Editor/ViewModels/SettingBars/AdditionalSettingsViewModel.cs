using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    /// <summary>
    /// View model for the data settings bar; every property except Connector reads and writes
    /// straight through to TileModel, so TileModel must be set before binding.
    /// </summary>
    public class AdditionalSettingsViewModel : ModelBase
    {
        private IServerConnector _connector;
        private QueryableTileModel _tileModel;

        /// <summary>
        /// No change notification here, so bindings already attached do not refresh when the tile
        /// is swapped.
        /// </summary>
        public QueryableTileModel TileModel { get => _tileModel; set { _tileModel = value; } }

        public int MaxRecords { get => TileModel.MaxRecords; set { TileModel.MaxRecords = value; OnPropertyChanged(); } }

        public int RefreshSeconds { get => TileModel.RefreshSeconds; set { TileModel.RefreshSeconds = value; OnPropertyChanged(); } }

        public bool BeepWhenRefresh { get => TileModel.BeepWhenRefresh; set { TileModel.BeepWhenRefresh = value; OnPropertyChanged(); } }

        /// <summary>
        /// Lets the view hide the list design selector for tiles without a list design.
        /// </summary>
        public bool ListDesignSelecterVisible => TileModel is ITileWithListDesign;

        /// <summary>
        /// Returns null and ignores writes when the tile has no list design, so binding never
        /// throws.
        /// </summary>
        public SettingObjectModel SelectedListDesign { get => (TileModel as ITileWithListDesign)?.SelectedListDesign; set { var tile = TileModel as ITileWithListDesign; if (tile == null) return; tile.SelectedListDesign = value; OnPropertyChanged(); } }

        /// <summary>
        /// Reads and writes the queryable tile's database object.
        /// </summary>
        public DatabaseObjectModel SelectedDatabaseObject { get => TileModel.SelectedDatabaseObject; set { TileModel.SelectedDatabaseObject = value; OnPropertyChanged(); } }

        public IServerConnector Connector { get => _connector; set { _connector = value; OnPropertyChanged(); } }

        /// <summary>
        /// The header of the tab that shows these settings; the tile settings bar finds the tab by it.
        /// </summary>
        public string WindowName => DashboardTexts.AdditionalSettingsHeader;

        /// <summary>
        /// Called when the tile's fields have changed: the view reads every setting of the tile
        /// again.
        /// </summary>
        public void RefreshFields()
        {
            FirePropertyChangedOnAllProperties();
        }
    }
}
