/*
 * Builds the editor's view model for a tree-view row model by testing the model's runtime type
 * against a fixed list of types and creating the matching view model. Each field-type view model
 * gets the variable list through Init before FromModel copies the model's data in, while the group
 * view model only gets FromModel. The first type test that matches wins. Where a model fits
 * several checks, the more specific types must therefore stay ahead of their base types.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Models.TreeViewModels;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Common.Dashboard.Editor.Factory
{
    public static class TreeViewFieldViewModelFactory
    {
        #region Public

        /// <summary>
        /// allVariables is passed to Init exactly as given, which is null when the caller omits it.
        /// </summary>
        public static TreeViewRowViewModel CreateTreeViewRow(TreeViewRowModel model, IEnumerable<DashboardVariableModel> allVariables = null)
        {
            if (model is TreeViewGroupModel groupModel)
            {
                TreeViewGroupViewModel result = new TreeViewGroupViewModel();
                // A group is filled from its model alone; allVariables is not used for it.
                result.FromModel(groupModel);
                return result;
            }

            // Field models that carry a variable tree view are tested before the value2 and plain
            // field checks further down.
            if(model is TreeViewFieldModelWithVarTreeView woValueVarTreeViewModel)
            {
                TreeViewFieldWithVarTreeViewViewModel result = new TreeViewFieldWithVarTreeViewViewModel();
                result.Init(allVariables);
                result.FromModel(woValueVarTreeViewModel);
                return result;
            }

            if (model is TreeViewFieldWithValue2ModelWithVarTreeView withVar2ModelWithVarTreeView)
            {
                TreeViewFieldWithValue2ModelWithVarTreeViewViewModel result = new TreeViewFieldWithValue2ModelWithVarTreeViewViewModel();
                result.Init(allVariables);
                result.FromModel(withVar2ModelWithVarTreeView);
                return result;
            }

            if (model is TreeViewFieldWithValue2Model withVar2Model)
            {
                TreeViewFieldWithValue2ViewModel result = new TreeViewFieldWithValue2ViewModel();
                result.Init(allVariables);
                result.FromModel(withVar2Model);
                return result;
            }

            // TreeViewSubfilterModel derives from TreeViewFieldModel, so it is checked first and
            // gets its own view model.
            if (model is TreeViewSubfilterModel subfilterModel)
            {
                TreeViewSubfilterViewModel result = new TreeViewSubfilterViewModel();
                result.Init(allVariables);
                result.FromModel(subfilterModel);
                return result;
            }

            if (model is TreeViewFieldModel woValueModel)
            {
                TreeViewFieldViewModel result = new TreeViewFieldViewModel();
                result.Init(allVariables);
                result.FromModel(woValueModel);
                return result;
            }

            if (model is TreeViewFieldWithoutValueModel withoutValueModel)
            {
                TreeViewFieldWithoutValueViewModel result = new TreeViewFieldWithoutValueViewModel();
                result.Init(allVariables);
                result.FromModel(withoutValueModel);
                return result;
            }

            // A null model, or a type that no branch matches, yields null, which callers must
            // handle.
            return null;
        }

        #endregion
    }
}
