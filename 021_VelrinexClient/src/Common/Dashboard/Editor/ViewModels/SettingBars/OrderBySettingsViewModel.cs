/*
 * Presents a tile's selected database fields as TileFieldViewModel items for an order-by settings
 * bar. Setting DatabaseObject writes through to the tile model, then raises a change notification
 * for SelectedTileFields so bound views rebuild the field list.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Common.Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public class OrderBySettingsViewModel : ModelBase
    {
        private IServerConnector _connector;
        public IServerConnector Connector
        {
            get => _connector;
            set
            {
                _connector = value;
            }
        }

        private QueryableTileModel _tileModel;
        public QueryableTileModel TileModel
        {
            get => _tileModel;
            set
            {
                _tileModel = value;
            }
        }

        /// <summary>
        /// Each read builds new TileFieldViewModel instances from the current TileModel and
        /// Connector, so no item identity is kept between reads. TileModel must be set before the
        /// first read.
        /// </summary>
        public IEnumerable<TileFieldViewModel> SelectedTileFields => TileModel.SelectedDatabaseFields.Select(f => new TileFieldViewModel(f, Connector, TileModel));

        internal void RaiseChangeNotification()
        {
            // Notifies only SelectedTileFields; DatabaseObject itself gets no separate
            // notification here.
            OnPropertyChanged(nameof(SelectedTileFields));
        }

        /// <summary>
        /// The database object the sort fields come from: the tile's selected database object.
        /// Setting it tells the view to read the sort fields again.
        /// </summary>
        public DatabaseObjectModel DatabaseObject
        {
            get => TileModel.SelectedDatabaseObject;
            set
            {
                TileModel.SelectedDatabaseObject = value;
                RaiseChangeNotification();
            }
        }
    }
}
