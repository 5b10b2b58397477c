/*
 * Edits a filter tree kept as the flat TreeViewRows list, in which a row belongs to a group when
 * its ParentId equals that group's Id. The insert and remove commands read CurrentSelectedItem to
 * choose the position and parent, change TreeViewRows, and then call ApplyFilter. Removing a group
 * relies on GetSubfieldsOfGroup to collect the field rows beneath it first. The variable
 * predicates all share one rule driven by EnableOnlyDefaultVariables and the variable's Predefined
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Models.TreeViewModels;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public partial class TileFieldFilterViewModel : ModelBase
{
    /// <summary>
    /// With EnableOnlyDefaultVariables off, every variable passes; with it on, only predefined ones
    /// pass. For example, flag on and Predefined false skips the first branch and returns false.
    /// </summary>
    private bool IsVariableHidden(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    /// <summary>
    /// Adds an empty group as a sibling of the selected group or field-without-value row, with that
    /// row's ParentId. It goes directly after the selected row, so a selected group's own children
    /// come after the new group.
    /// </summary>
    private void InsertSubfilterAfterSelection()
    {
        TreeViewGroupViewModel rowGr = CurrentSelectedItem as TreeViewGroupViewModel;
        if (rowGr != null)
        {
            var rows = TreeViewRows;
            // If the row is not in TreeViewRows, IndexOf gives -1, so the new group goes in at position 0.
            int index = TreeViewRows.IndexOf(rowGr) + 1;
            TreeViewGroupViewModel newGroup = new TreeViewGroupViewModel();
            newGroup.RowModel = new TreeViewGroupModel {
                Id = Guid.NewGuid().ToString(), ParentId = rowGr.ParentId
            };
            rows.Insert(index, newGroup);
        }
        else
        {
            TreeViewFieldWithoutValueViewModel row = CurrentSelectedItem as TreeViewFieldWithoutValueViewModel;
            if (row != null)
            {
                var rows = TreeViewRows;
                int index = TreeViewRows.IndexOf(row) + 1;
                TreeViewGroupViewModel newGroup = new TreeViewGroupViewModel();
                newGroup.RowModel = new TreeViewGroupModel {
                    Id = Guid.NewGuid().ToString(), ParentId = row.ParentId
                };
                rows.Insert(index, newGroup);
            }
        }
        // ApplyFilter runs even when the selection matched neither case and nothing was inserted.
        ApplyFilter();
    }

    /// <summary>
    /// Adds a field row: into the selected group, or right after a selected field (in that
    /// field's group).
    /// </summary>
    private void NewFieldItemClicked()
    {
        InsertRowForSelection(new TreeViewFieldViewModel { RowModel = new TreeViewFieldModel() });
    }

    /// <summary>
    /// Adds a subfilter row (a date variable's saved filter): into the selected group, or right
    /// after a selected field (in that field's group).
    /// </summary>
    private void NewSubfilterClicked()
    {
        InsertRowForSelection(new TreeViewSubfilterViewModel { RowModel = new TreeViewSubfilterModel() });
    }

    private void InsertRowForSelection(TreeViewFieldViewModel newRow)
    {
        string parentId = null;
        // The -1 stays when the selection is neither a group nor a field-without-value row, and
        // the index check below then skips the insert.
        int index = -1;
        if (CurrentSelectedItem is TreeViewGroupViewModel rowGr)
        {
            // A new child goes after the group's last row, so it shows at the group's end.
            parentId = rowGr.Id;
            // Only direct children match, so a child group's own rows are not counted. Example: G
            // (Id "a") at 0 with F1 and F2 (ParentId "a") at 1 and 2; selecting G finds F2, so
            // index is 3. With no children, the row goes right after G.
            var lastChild = TreeViewRows.LastOrDefault(row => row.ParentId == rowGr.Id);
            index = TreeViewRows.IndexOf(lastChild ?? rowGr) + 1;
        }
        else if (CurrentSelectedItem is TreeViewFieldWithoutValueViewModel row)
        {
            parentId = row.ParentId;
            index = TreeViewRows.IndexOf(row) + 1;
        }

        // Without a selected row nothing is added.
        if (index > 0)
        {
            // A selected row that is missing from TreeViewRows gives IndexOf -1 + 1 = 0, so it is
            // skipped like an empty selection.
            newRow.RowModel.Id = Guid.NewGuid().ToString();
            newRow.RowModel.ParentId = parentId;
            // The new row shares this view model's Connector, SelectedDatabaseObject and
            // LocalVariables with the rest of the filter.
            newRow.Connector = Connector;
            newRow.SelectedDatabaseObject = SelectedDatabaseObject;
            newRow.LocalVariables = LocalVariables;
            TreeViewRows.Insert(index, newRow);
        }
        ApplyFilter();
    }

    /// <summary>
    /// Deletes a selected group together with the field rows found beneath it, or any other
    /// selected row on its own, then reapplies the filter.
    /// </summary>
    private void RemoveSelectedGroup()
    {
        TreeViewGroupViewModel rowGr = CurrentSelectedItem as TreeViewGroupViewModel;
        if (rowGr != null)
        {
            // GetSubfieldsOfGroup returns a finished list, so removing from TreeViewRows inside this loop
            // does not change the collection being enumerated.
            foreach (TreeViewFieldViewModel item in GetSubfieldsOfGroup(rowGr))
            {
                TreeViewRows.Remove(item);
            }
            // GetSubfieldsOfGroup yields only field rows, so the loop leaves nested group rows in
            // place and only the selected group itself is removed here.
            TreeViewRows.Remove(rowGr);
        }
        else
        {
            TreeViewRowViewModel row = CurrentSelectedItem as TreeViewRowViewModel;
            if (row != null)
            {
                TreeViewRows.Remove(row);
            }
        }
        ApplyFilter();
    }

    /// <summary>
    /// Walks the group depth first: child groups are descended into rather than added, and each
    /// level keeps TreeViewRows order.
    /// </summary>
    private IEnumerable<TreeViewFieldViewModel> GetSubfieldsOfGroup(TreeViewGroupViewModel group)
    {
        List<TreeViewFieldViewModel> res = new List<TreeViewFieldViewModel>();
        // Children are matched by their ParentId, the parent's Id.
        foreach (TreeViewRowViewModel item in TreeViewRows.Where(row => row.ParentId == group.Id))
        {
            if (item is TreeViewGroupViewModel gr)
            {
                res.AddRange(GetSubfieldsOfGroup(gr));
            }
            else if (item is TreeViewFieldViewModel field)
            {
                res.Add(field);
            }
        }
        return res;
    }

    /// <summary>
    /// Returns false when nothing is selected or the selection is not a tree row.
    /// </summary>
    private bool IsRowSelected()
    {
        return CurrentSelectedItem is TreeViewRowViewModel;
    }

    /// <summary>
    /// Same rule as IsVariableHidden: true when the flag is off, or when it is on and the variable
    /// is predefined.
    /// </summary>
    private bool IsVariableVisible(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    /// <summary>
    /// Same EnableOnlyDefaultVariables and Predefined rule, so a non-predefined variable is
    /// excluded only while the flag is on.
    /// </summary>
    private bool IsVariableIncluded(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    private bool MatchesVariableFilter(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    /// <summary>
    /// Depends only on the flag and Predefined, not on any stored value of the variable.
    /// </summary>
    private bool HasVariableValue(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    /// <summary>
    /// Same rule again: with the flag off, any variable returns true.
    /// </summary>
    private bool CanFilterByVariable(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    private bool IsVariableApplicable(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    /// <summary>
    /// Same result as the predicates above for every combination of flag and Predefined.
    /// </summary>
    private bool IsVariableReadOnly(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    private bool IsVariableRequired(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    /// <summary>
    /// Same rule: true unless the flag is on and the variable is not predefined.
    /// </summary>
    private bool IsVariableSelectable(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }
}
