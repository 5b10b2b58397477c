using Newtonsoft.Json;
using Velrinex.Client.Common.Converters;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
    /// <summary>
    /// Only members marked JsonProperty are saved, under the short keys given.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class TreeViewGroupModel : TreeViewRowModel
	{
        private OperatorWrapper selectedConjunction;
        [JsonProperty("SC")]
		[JsonConverter(typeof(EnumWrapperToJsonConverter<OperatorWrapper, Operator>))]
        public OperatorWrapper SelectedConjunction { get => selectedConjunction; set => selectedConjunction = value; }

        /// <summary>
        /// A new group joins its children with AND unless told otherwise.
        /// </summary>
        public TreeViewGroupModel() : base()
        {
            SelectedConjunction = Operator.AND;
        }

        /// <summary>
        /// This calls the parameterless base, so Id and ParentId are not copied, and a non-group
        /// source gets AND as its conjunction.
        /// </summary>
        public TreeViewGroupModel(TreeViewRowModel model) : base()
        {
			if (model is TreeViewGroupModel tmodel)
			{
				SelectedConjunction = tmodel.SelectedConjunction;
			}
			else
			{
				SelectedConjunction = Operator.AND;
			}
		}
    }
}
