/*
 * A subfilter row: it adds nothing to the field model it derives from, and both constructors defer
 * to the base, so only its type sets it apart.
 */
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Models.TreeViewModels
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TreeViewSubfilterModel: TreeViewFieldModel
    {
        #region Constructor / Destructor

        public TreeViewSubfilterModel()
            : base()
        {
        }

        public TreeViewSubfilterModel(TreeViewRowModel model)
            : base(model)
        {
        }

        #endregion
    }
}
