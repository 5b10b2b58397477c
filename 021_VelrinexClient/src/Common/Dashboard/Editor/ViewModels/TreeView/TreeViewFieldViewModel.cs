using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView
{
    /// <summary>
    /// Represent field for every dashboard type
    /// 
    /// Contains property set in this class is also set in <see cref="DashboardVariableViewModel"/>
    /// !!!FieldValue property must be set in both classes!!!
    /// <see cref="TreeViewFieldViewModel.FieldValue"/>
    /// and
    /// <see cref="DashboardVariableViewModel.FieldValue"/>
    /// </summary>
    public class TreeViewFieldViewModel : TreeViewFieldWithoutValueViewModel
    {
        #region public Properties 
        /// <summary>
        /// Backed by the base row model; if it holds a different type, this reads as null.
        /// </summary>
        public TreeViewFieldModel RowModel
        {
            get { return base.RowModel as TreeViewFieldModel; }
            set { base.RowModel = value; }
        }

        /// <summary>
        /// Value of variable
        /// value type versteckt sich meistens hinter [SelectionBox.ControlParams Property]
        /// dort kommt die dynamische liste rein
        ///
        /// 1. Dashboard returns list for controltype and add into dict
        /// 2. Editor get list => Dict for DynamicSelectionBox(controltype in dashboard)
        /// 3. Editor create dynamic control to select
        /// </summary>
        public object FieldValue
        {
            // Gives null while no TreeViewFieldModel is set as the row model.
            get { return RowModel?.FieldValue; }
            // The setter uses the row model without a null check, so a TreeViewFieldModel must
            // already be set or the assignment throws.
            set
            {
                //Set value for model
                RowModel.FieldValue = value;

                //Get Value
                var dashboardVariableViewModel = RowModel?.FieldValue as DashboardVariableViewModel;

                //If control have dynamic content, add value to dict
                if (dashboardVariableViewModel?.ControlType?.Type == ControlType.SelectionBox) 
                YourCustomInitialize();

                //Property was changed
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Called when the value is a variable shown as a selection box, whose entries are loaded
        /// at run time; subclasses that offer such lists fill them here.
        /// </summary>
        protected virtual void YourCustomInitialize()
        {
        }
    }
}
