/*
 * Describes one threshold band of a tile: optional From and Till bounds, a Plus flag, and the
 * background and text colours for the band. The colours are written to JSON through a converter
 * parameterised with ColorWrapper and the TileColor enum.
 */
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Converters;

using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    /// <summary>
    /// Opt-in serialization writes only members marked with JsonProperty, which is why IsVisible
    /// stays out of the saved JSON.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ThresholdModel : ModelBase
    {
        #region Json props 


        [JsonProperty("BC")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<ColorWrapper, TileColor>))]
        public ColorWrapper BackgroundColor { get; set; }

        [JsonProperty("C")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<ColorWrapper, TileColor>))]
        public ColorWrapper Color { get; set; }

        /// <summary>
        /// Either bound may be null.
        /// </summary>
        [JsonProperty("F")]
        public double? From { get; set; }

        [JsonProperty("P")]
        public bool Plus { get; set; }

        [JsonProperty("T")]
        public double? Till { get; set; }

        #endregion

        /// <summary>
        /// False for the white placeholder a KPI tile shows while it has no difference to compare
        /// (not saved with the threshold).
        /// </summary>
        public bool IsVisible { get; set; } = true;

        #region Contructors
        
        public ThresholdModel()
        {
        }

        #endregion
    }
}
