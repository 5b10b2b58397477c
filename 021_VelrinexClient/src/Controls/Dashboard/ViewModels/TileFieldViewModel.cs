/*
 * Edits one field of a dashboard tile by writing every property change straight into the wrapped
 * TileFieldModel and raising a property-change notification. It also finds the database column
 * that the field names and caches it in tableColum. Setting the connector, the database object or
 * the field name each tries that lookup, which only runs once all three are present. ToString
 * shows the column's name when one was found, so the field can be listed by its display text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Database;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public class TileFieldViewModel : ModelBase
    {
        IServerConnector connector;
        DatabaseObjectModel baseDatabaseObjectModel;
        TileFieldModel tileFieldModel;
        /// <summary>
        /// Holds the cached column; only the FieldName setter clears it, so changing the connector
        /// or database object later keeps an earlier match.
        /// </summary>
        private cField tableColum;

        public DatabaseObjectModel BaseDatabaseObjectModel { get => baseDatabaseObjectModel; set { baseDatabaseObjectModel = value; SetTableColum(); } }
        public IServerConnector Connector { get => connector; set { connector = value; SetTableColum(); } }
        /// <summary>
        /// Each read asks the wrapper class for a fresh list of choices.
        /// </summary>
        public IEnumerable<AggregationWrapper> AvailableAggregations { get { return AggregationWrapper.GetAvailableAggregations(); } }
        public IEnumerable<OrderByWrapper> AvailableOrderByTypes { get { return OrderByWrapper.GetAvailableOrderBys(); } }
        public IEnumerable<ChartAxisWrapper> AvailableChartOptions { get { return ChartAxisWrapper.GetAllChartAxis(); } }


        public TileFieldModel TileFieldModel { get => tileFieldModel; set { tileFieldModel = value; } }
        /// <summary>
        /// Clears the cache first so that a renamed field looks up its own column instead of
        /// keeping the old one.
        /// </summary>
        public string FieldName { get => tileFieldModel?.FieldName; set { this.tileFieldModel.FieldName = value; tableColum = null; SetTableColum(); OnPropertyChanged(nameof(FieldName)); } }
        /// <summary>
        /// The setter converts the wrapper to eFieldType before storing it.
        /// </summary>
        public FieldTypeWrapper FieldType { get => tileFieldModel.FieldType; set { this.tileFieldModel.FieldType = ((eFieldType)value); OnPropertyChanged(nameof(FieldType)); } }
        public string FormatString { get => tileFieldModel.FormatString; set { this.tileFieldModel.FormatString = value; OnPropertyChanged(nameof(FormatString)); } }
        public AggregationWrapper Aggregation { get => tileFieldModel.Aggregation; set { this.tileFieldModel.Aggregation = value; OnPropertyChanged(nameof(Aggregation)); } }
        public OrderByWrapper OrderBy { get => tileFieldModel.OrderBy; set { this.tileFieldModel.OrderBy = value; OnPropertyChanged(nameof(OrderBy)); } }
        public ChartAxisWrapper ChartOption { get => tileFieldModel.ChartOption; set { this.tileFieldModel.ChartOption = value; OnPropertyChanged(nameof(ChartOption)); } }
        public int Width { get { return tileFieldModel.Width; } set { this.tileFieldModel.Width = value; OnPropertyChanged(nameof(Width)); } }

        public TileFieldViewModel()
        {
        }

        /// <summary>
        /// Wraps one field of a queryable tile; its columns are looked up in the tile's database
        /// object.
        /// </summary>
        public TileFieldViewModel(TileFieldModel tileFieldModel, IServerConnector connector, QueryableTileModel tileModel)
        {
            this.tileFieldModel = tileFieldModel;
            this.connector = connector;
            // Assigned last and through the property, so the lookup it triggers already sees the
            // field model and the connector.
            this.BaseDatabaseObjectModel = tileModel?.SelectedDatabaseObject;
        }

        public override string ToString()
        {
            SetTableColum();
            // With FieldName "Qty" and no connector, no column can be found, so this returns
            // "Qty"; with no field model at all it returns "New Field".
            return tableColum?.Name ?? tileFieldModel?.FieldName ?? "New Field";
        }

        void SetTableColum()
        {

            // Skips the lookup when a column is already cached or when any input it needs is
            // missing.
            if (tableColum != null || Connector == null || tileFieldModel?.FieldName == null || BaseDatabaseObjectModel == null) return;
            // Blocks the calling thread until the asynchronous field load finishes, because
            // property setters and ToString cannot await.
            tableColum = AsyncHelper.Await<cField>(LoadFieldFunc);
        }

        private async Task<cField> LoadFieldFunc()
        {
            return (await BaseDatabaseObjectModel.GetFields()).Item(FieldName);
        }
    }
}
