/*
 * Extends the value-bearing tree view field with a selected database object ("DSOM") and a display
 * field ("VDF"), both opt-in JSON properties. The copy constructor runs the base constructors
 * first, so FieldValue, Criteria and SelectedField are copied before these two.
 */
namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
    using Velrinex.Client.Common.Models;
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class TreeViewFieldModelWithVarTreeView : TreeViewFieldModel
    {
        private DatabaseObjectModel selectedObjectModel;
        private TileFieldModel variableDisplayField;

        [JsonProperty("DSOM")]
        public DatabaseObjectModel SelectedObjectModel { get => this.selectedObjectModel; set => this.selectedObjectModel = value; }
        [JsonProperty("VDF")]
        public TileFieldModel VariableDisplayField { get => this.variableDisplayField; set => this.variableDisplayField = value; }

        public TreeViewFieldModelWithVarTreeView()
        {
        }

        public TreeViewFieldModelWithVarTreeView(TreeViewRowModel model) : base(model)
        {
            // If the source is any other row type, both properties are left null.
            if (model is TreeViewFieldModelWithVarTreeView fieldModel)
            {
                this.SelectedObjectModel = fieldModel.SelectedObjectModel;
                this.VariableDisplayField = fieldModel.VariableDisplayField;
            }
        }
    }
}
