/*
 * Holds a tree view row's criteria and selected field, with no value, under the JSON keys "CS" and
 * "SF". The value-bearing field models derive from it, and each of their copy constructors calls
 * this one through the chain.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
    using Velrinex.Client.Common.Converters;
    using Velrinex.Client.Controls.Dashboard.Wrappers;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]

    public class TreeViewFieldWithoutValueModel : TreeViewRowModel
    {
        private CriteriaWrapper criteria;
        private TileFieldModel selectedField;

        /// <summary>
        /// The criteria goes through EnumWrapperToJsonConverter, typed with the wrapper and the
        /// Criteria enum it wraps, rather than default object handling.
        /// </summary>
        [JsonConverter(typeof(EnumWrapperToJsonConverter<CriteriaWrapper, Enumerables.Criteria>))]
        [JsonProperty("CS")]
        public CriteriaWrapper Criteria { get => this.criteria; set => this.criteria = value; }
        [JsonProperty("SF")]
        public TileFieldModel SelectedField { get => this.selectedField; set => this.selectedField = value; }

        public TreeViewFieldWithoutValueModel()
        {
        }

        public TreeViewFieldWithoutValueModel(TreeViewRowModel model) : base(model)
        {
            // A source of another row type keeps whatever base(model) copied and leaves both
            // properties null.
            if (model is TreeViewFieldWithoutValueModel tviModel)
            {
                this.Criteria = tviModel.Criteria;
                this.SelectedField = tviModel.SelectedField;
            }
        }
    }
}
