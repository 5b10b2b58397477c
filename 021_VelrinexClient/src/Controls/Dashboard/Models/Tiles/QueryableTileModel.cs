/*
 * Holds the query settings shared by dashboard tiles that read records from a database object: the
 * object, its selected fields, a filter, a record cap and a refresh interval, each saved to JSON
 * under a short key. The copy constructor takes these settings from another tile model only when
 * that model is also queryable. AppliedRefreshSeconds replaces an out-of-range interval with the
 * 15-second minimum.
 */
using System.Collections.Generic;
using Velrinex.Database;
using Newtonsoft.Json;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Common;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    public abstract class QueryableTileModel : TileModel
    {
        public const int RefreshSecondsMinValue = 15;

        #region Json props

        [JsonProperty("BWR")]
        public bool BeepWhenRefresh { get; set; }
        [JsonProperty("F")]
        [JsonConverter(typeof(CFilterToJsonConverter))]
        public cFilter Filter { get; set; }
        [JsonProperty("MR")]
        public int MaxRecords { get; set; }
        [JsonProperty("RS")]
        public int RefreshSeconds { get; set; }
        [JsonProperty("FS")]
        public List<TileFieldModel> SelectedDatabaseFields { get; set; }
        [JsonProperty("DO")]
        public DatabaseObjectModel SelectedDatabaseObject { get; set; }

        #endregion

        #region Contructors

        protected QueryableTileModel()
        {
            this.SelectedDatabaseFields = new List<TileFieldModel>();
        }

        /// <summary>
        /// When the source is not a QueryableTileModel, the new instance keeps an empty field list
        /// and default settings; otherwise the field list instance is shared with the source rather
        /// than copied.
        /// </summary>
        protected QueryableTileModel(TileModel model) : base(model)
        {
            this.SelectedDatabaseFields = new List<TileFieldModel>();
            var tmp = model as QueryableTileModel;
            if (tmp != null)
            {
                this.BeepWhenRefresh = tmp.BeepWhenRefresh;
                this.Filter = tmp.Filter;
                this.MaxRecords = tmp.MaxRecords;
                this.RefreshSeconds = tmp.RefreshSeconds;
                this.SelectedDatabaseFields = tmp.SelectedDatabaseFields;
                this.SelectedDatabaseObject = tmp.SelectedDatabaseObject;
            }
        }

        #endregion
        #region Check helpers

        public int AppliedRefreshSeconds
        {
            get
            {
                // Example: 10 fails the check and becomes 15, while 0 and 30 pass through
                // unchanged.
                return this.IsValidRefreshSecond() ? this.RefreshSeconds : RefreshSecondsMinValue;
            }
        }

        public bool IsValidRefreshSecond()
        {
            // Zero is accepted as valid, so it is returned as is rather than raised to the
            // minimum; 1 to 14 and negative values fail.
            if (this.RefreshSeconds == 0) return true;
            return this.RefreshSeconds >= RefreshSecondsMinValue;
        }

        #endregion
    }
}
