using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.Tiles
{
    /// <summary>
    /// Only the list design is saved here, under the same "SLD" key as ListModel.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ObjectInfoModel : QueryableTileModel, ITileWithListDesign
    {
        private SettingObjectModel selectedListDesign;

        public ObjectInfoModel() : base()
        {
        }

        /// <summary>
        /// The design is copied only from another ObjectInfoModel; otherwise it stays null.
        /// </summary>
        public ObjectInfoModel(TileModel model) : base(model)
        {
            if (model is ObjectInfoModel objectInfoModel)
            {
                SelectedListDesign = objectInfoModel.SelectedListDesign;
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
            TileType = Enumerables.TileType.ObjectInfo;

        }

        /// <summary>
        /// The uuid of what a click on the tile opens instead of the list design's grid; empty
        /// when the click opens the grid.
        /// </summary>
        [JsonProperty("TU")]
        public string TargetUuid { get; set; }
    }
}
