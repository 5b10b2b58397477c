/*
 * Holds a cFilter so it serializes as one JSON property "F" through CFilterToJsonConverter. OptIn
 * skips every member without a JSON attribute.
 */
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Database;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class FilterWrapper
    {
        #region Properties

        [JsonConverter(typeof(CFilterToJsonConverter))]
        [JsonProperty("F")]
        public cFilter Filter { get; set; } = null;

        #endregion
    }
}
