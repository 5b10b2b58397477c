/*
 * Adds one value, serialized as "FV" through DashboardVariableToJsonConverter, to a tree view row
 * that already holds a criteria and a selected field. The copy constructor takes that value when
 * the source row is of this type.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
    using Velrinex.Client.Common.Models;
    using Velrinex.Client.Controls.Dashboard.Converters;
    using Velrinex.Client.Controls.Dashboard.Enumerables;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]

    public class TreeViewFieldModel : TreeViewFieldWithoutValueModel
    {
        private object fieldValue;

        [JsonConverter(typeof(DashboardVariableToJsonConverter))]
        [JsonProperty("FV")]
        public object FieldValue { get => fieldValue; set => this.fieldValue = value; }

        public TreeViewFieldModel()
        {
        }

        public TreeViewFieldModel(TreeViewRowModel model) : base(model)
        {
            // For a source of any other row type, FieldValue stays null and only what the base
            // constructor copied is carried over.
            if (model is TreeViewFieldModel fieldModel)
            {
                this.FieldValue = fieldModel.FieldValue;
            }
        }
    }
}
