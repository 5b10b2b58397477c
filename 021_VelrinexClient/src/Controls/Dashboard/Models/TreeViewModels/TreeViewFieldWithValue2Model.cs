/*
 * Adds a second value, serialized as "FV2" through the same converter as FieldValue, to the tree
 * view field model. The copy constructor takes it when the source is of this type.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
    using Velrinex.Client.Controls.Dashboard.Converters;
    using Velrinex.Client.Controls.Dashboard.Enumerables;
    using Newtonsoft.Json;

    public class TreeViewFieldWithValue2Model : TreeViewFieldModel
    {
        private object fieldValue2;

        [JsonConverter(typeof(DashboardVariableToJsonConverter))]
        [JsonProperty("FV2")]
        public object FieldValue2 { get => fieldValue2; set => this.fieldValue2 = value; }

        public TreeViewFieldWithValue2Model()
        {
        }

        public TreeViewFieldWithValue2Model(TreeViewRowModel model) : base(model)
        {
            // By this point the base constructors have copied FieldValue, Criteria and
            // SelectedField where the source type allows, so only FieldValue2 remains to copy.
            if (model is TreeViewFieldWithValue2Model fieldModel)
            {
                FieldValue2 = fieldModel.FieldValue2;
            }
        }
    }
}
