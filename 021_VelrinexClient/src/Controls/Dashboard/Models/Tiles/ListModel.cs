/*
 * Holds the saved settings of a list tile on the dashboard, including header visibility, Lua and
 * SQL query text with their field lists, the data source choice, a layout settings string and the
 * chosen list design. The layout text is the stored form, and LayoutSettingsXml parses it lazily.
 * A copy constructor takes these values over from another list tile.
 */
using Velrinex.Client.Common.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    /// <summary>
    /// With OptIn, only members tagged with JsonProperty reach JSON, under short keys such as "HE".
    /// Renaming a key stops values saved under the old key from being read back.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ListModel : QueryableTileModel, ITileWithListDesign
    {
        private bool headersEnabled;
        private List<FieldModel> luaFields;
        private string luaText;
        private List<FieldModel> sqlFields;
        private string sqlText;
        private ListTileSourceWrapper valueSource;
        /// <summary>
        /// Empty by default, which LayoutSettingsXml treats like null by returning null.
        /// </summary>
        private string layoutSettings = string.Empty;
        private LayoutSettingsXml layoutSettingsXml;
        private SettingObjectModel selectedListDesign;

        /// <summary>
        ///     Признак включения отображения заголовков данных
        /// </summary>
        [JsonProperty("HE")]
        public bool HeadersEnabled
        {
            get => headersEnabled;
            set
            {
                headersEnabled = value;

            }
        }

        [JsonProperty("LF")]
        public List<FieldModel> LuaFields
        {
            get => luaFields;
            set => luaFields = value;
        }

        [JsonProperty("LT")]
        public string LuaText
        {
            get => luaText;
            set
            {
                luaText = value;

            }
        }

        [JsonProperty("SQF")]
        public List<FieldModel> SqlFields
        {
            get => sqlFields;
            set => sqlFields = value;
        }

        [JsonProperty("ST")]
        public string SqlText
        {
            get => sqlText;
            set
            {
                sqlText = value;

            }
        }

        /// <summary>
        /// ValueSource is written and read by EnumWrapperToJsonConverter for the wrapper and
        /// ListTileSource pair, not by default object serialization.
        /// </summary>
        [
            JsonConverter(typeof(EnumWrapperToJsonConverter<ListTileSourceWrapper, ListTileSource>)),
            JsonProperty("VS")
        ]
        public ListTileSourceWrapper ValueSource
        {
            get => valueSource;
            set
            {
                valueSource = value;

            }
        }

        [JsonProperty("LS")]
        public string LayoutSettings
        {
            get => layoutSettings;
            set
            {
                layoutSettings = value;
                // Dropping the cached parse on every set makes the next read of LayoutSettingsXml
                // parse the new text. Without this, a changed string would keep returning the old
                // layout.
                layoutSettingsXml = null;

            }
        }

        /// <summary>
        /// Left out of JSON because it is derived from LayoutSettings, which is the saved form.
        /// </summary>
        [JsonIgnore]
        public LayoutSettingsXml LayoutSettingsXml
        {
            get
            {
                // Parses at most once per assigned text. After a set, the first read builds the
                // object and later reads reuse it, while empty or null text yields null each time.
                if (layoutSettingsXml == null && !string.IsNullOrEmpty(LayoutSettings))
                    layoutSettingsXml = new LayoutSettingsXml(LayoutSettings);

                return layoutSettingsXml;
            }
        }

        public ListModel() : base()
        {
        }

        public ListModel(TileModel model) : base(model)
        {
            // Only another list tile supplies these values, and any other tile passes through the
            // base constructor alone. The field lists are assigned by reference, so both tiles
            // share the same List instances.
            if (model is ListModel listModel)
            {
                HeadersEnabled = listModel.HeadersEnabled;
                LuaFields = listModel.LuaFields;
                LuaText = listModel.LuaText;
                SqlFields = listModel.SqlFields;
                SqlText = listModel.SqlText;
                ValueSource = listModel.ValueSource;
                LayoutSettings = listModel.LayoutSettings;
                SelectedListDesign = listModel.SelectedListDesign;
            }
        }

        [JsonProperty("SLD")]
        public SettingObjectModel SelectedListDesign
        {
            get => selectedListDesign;
            set
            {
                selectedListDesign = value;

            }
        }


        protected override void Initialization()
        {
            TileType = Enumerables.TileType.List;
            HeadersEnabled = false;
            // Assigns the enum value directly, relying on the wrapper's implicit conversion from
            // ListTileSource.
            ValueSource = ListTileSource.DatabaseObject;

        }

        public override IEnumerable<string> GetLua()
        {
            // Always yields two entries, Lua text first and SQL text second, and either may be
            // null.
            yield return this.LuaText;
            yield return this.SqlText;
        }

        /// <summary>
        /// Runs after the tile was read from its JSON: field lists missing from older saved tiles
        /// become empty lists.
        /// </summary>
        public void InitializeData()
        {
            if (LuaFields == null)
                LuaFields = new List<FieldModel>();
            if (SqlFields == null)
                SqlFields = new List<FieldModel>();
        }

        /// <summary>
        /// Runs after InitializeData: a tile saved without layout settings gets empty ones, and the
        /// parsed layout is read afresh from the stored text.
        /// </summary>
        public void InitializeViewConfiguration()
        {
            LayoutSettings = LayoutSettings ?? string.Empty;
        }
    }
}
