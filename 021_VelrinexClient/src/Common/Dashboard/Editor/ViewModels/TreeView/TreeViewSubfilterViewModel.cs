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
            get => DataContext as TreeViewSubfilterModel;
            set => DataContext = value;
        }
        #endregion

        /// <summary>
        /// The list is rebuilt from scratch each time, so a change of field never leaves variables
        /// from the earlier field behind.
        /// </summary>
        protected override void SelectedFieldChanged()
        {
            DashboardVariables.Clear();
            
            // Only date variables may be offered as subfilters; each model gets a fresh view model
            // that is loaded through UpdateModel.
            DashboardVariables.AddRange(RowModel.DashboardVariables
                .Where(av => av.Type == Types.eFieldType.Date)
                .Select(av =>
                {
                    var newVar = new DashboardVariableViewModel();
                    newVar.UpdateModel(av);
                    return newVar;
                }));
        }
    }
}
