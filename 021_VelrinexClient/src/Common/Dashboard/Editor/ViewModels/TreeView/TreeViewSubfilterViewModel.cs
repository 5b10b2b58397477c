using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using System.Linq;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView
{
    /// <summary>
    /// Represent field for subfilter
    /// </summary>
    public class TreeViewSubfilterViewModel : TreeViewFieldViewModel
    {
        #region public Properties 
        public TreeViewSubfilterModel RowModel
        {
            get => base.RowModel as TreeViewSubfilterModel;
            set => base.RowModel = value;
        }
        #endregion

        /// <summary>
        /// The list is rebuilt from scratch each time, so a change of field never leaves variables
        /// from the earlier field behind.
        /// </summary>
        protected override void SelectedFieldChanged()
        {
            AvailableVariables.Clear();
            
            // Only date variables may be offered as subfilters; each model gets a fresh view model
            // that is given the variable's model.
            AvailableVariables.AddRange(AllVariables
                .Where(av => av.FieldType == Types.eFieldType.Date)
                .Select(av =>
                {
                    var newVar = new DashboardVariableViewModel();
                    newVar.VariableModel = av;
                    return newVar;
                }));
        }

        /// <summary>
        /// The dashboard variable whose saved filter this row stands for (the subfilter comparison's
        /// variable, set when a filter is turned into rows).
        /// </summary>
        public DashboardVariableViewModel Variable { get; set; }
    }
}
