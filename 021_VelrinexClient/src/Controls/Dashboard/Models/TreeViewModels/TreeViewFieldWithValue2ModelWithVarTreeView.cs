/*
 * Tree row that adds a selected database object and a variable display field to
 * TreeViewFieldWithValue2Model. Opt-in serialization writes both under the keys DSOM and VDF.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
	[JsonObject(MemberSerialization.OptIn)]
	public class TreeViewFieldWithValue2ModelWithVarTreeView : TreeViewFieldWithValue2Model
	{
		private DatabaseObjectModel selectedObjectModel;
		[JsonProperty("DSOM")]
		public DatabaseObjectModel SelectedObjectModel { get => selectedObjectModel; set => selectedObjectModel = value; }

		private TileFieldModel variableDisplayField;
		[JsonProperty("VDF")]
		public TileFieldModel VariableDisplayField { get => variableDisplayField; set => variableDisplayField = value; }

		public TreeViewFieldWithValue2ModelWithVarTreeView() : base() { }

		public TreeViewFieldWithValue2ModelWithVarTreeView(TreeViewRowModel model) : base(model)
		{
			// The source row goes to the base constructor first. These two properties come only
			// from a row of this same type and otherwise stay unset.
			if (model is TreeViewFieldWithValue2ModelWithVarTreeView tmodel)
			{
				SelectedObjectModel = tmodel.SelectedObjectModel;
				VariableDisplayField = tmodel.VariableDisplayField;
			}
		}
	}
}
