/*
 * Editor view model for a group row in the tree view. It exposes the group's selected conjunction
 * and the operators offered for it, writing changes to the group model.
 */
using System.Collections.Generic;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;

public class TreeViewGroupViewModel : TreeViewRowViewModel
{
    private bool editable;
    private TreeViewGroupModel GroupModel => this.RowModel as TreeViewGroupModel;

    public bool Editable
    {
        get => this.editable;
        // A plain field with no NotifyModelUpdated call, so a change here is not announced to the
        // editor.
        set => this.editable = value;
    }

    public OperatorWrapper SelectedConjunction
    {
        get => this.GroupModel.SelectedConjunction;
        set
        {
            this.GroupModel.SelectedConjunction = value;
            this.NotifyModelUpdated();
        }
    }

    public IEnumerable<OperatorWrapper> AvailableConjunctions => OperatorWrapper.GetAllOperators();
}
