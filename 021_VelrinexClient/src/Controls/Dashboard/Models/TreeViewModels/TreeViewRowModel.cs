using Velrinex.Client.Common.Models;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.Models.TreeViewModels
{
    /// <summary>
    /// Base for rows of the condition tree; children point to their group through ParentId matching
    /// its Id.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
	public abstract class TreeViewRowModel
    {
		private string id;
		[JsonProperty("ID")]
		public string Id { get => id; set => id = value; }

		private string parentId;
		[JsonProperty("PID")]
		public string ParentId { get => parentId; set => parentId = value; }

		protected TreeViewRowModel() { }

		/// <summary>
		/// Copies the row's place in the tree (Id and ParentId) from another row.
		/// </summary>
		protected TreeViewRowModel(TreeViewRowModel model)
		{
			if (model != null)
			{
				Id = model.Id;
				ParentId = model.ParentId;
			}
		}
	}
}
