using System;
using System.Collections.Generic;
using System.Linq;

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
    /// A variable passes when the second filter option is off, or when it is on and the variable is
    /// enabled. The methods below apply the same rule.
    /// </summary>
    private bool IsVariableHidden(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    private void InsertSubfilterAfterSelection()
    {
        TreeViewGroupViewModel rowGr = CurrentSelectedItem as TreeViewGroupViewModel;
        if (rowGr != null)
        {
            var rows = TreeViewRows;
            // If the row is not in TreeViewRows, IndexOf gives -1, so the new group goes in at position 0.
            int index = TreeViewRows.IndexOf(rowGr) + 1;
            TreeViewGroupViewModel newGroup = new TreeViewGroupViewModel();
            // The new group copies the selected row's ParentId, so it becomes a sibling of that
            // row placed right after it, not a child.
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
        // This runs even when nothing was inserted, for example when the selection is neither a
        // group nor a field without value.
        ApplyFilter();
    }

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
            // The group row is removed after its fields.
            TreeViewRows.Remove(rowGr);
        }
        else
        {
            // Any other selected row is removed on its own, with no search for children.
            TreeViewRowViewModel row = CurrentSelectedItem as TreeViewRowViewModel;
            if (row != null)
            {
                TreeViewRows.Remove(row);
            }
        }
        ApplyFilter();
    }

    /// <summary>
    /// This descends into nested groups but collects only field rows. Nested group rows are not
    /// added to the result. An empty group gives an empty list.
    /// </summary>
    private IEnumerable<TreeViewFieldViewModel> GetSubfieldsOfGroup(TreeViewGroupViewModel group)
    {
        List<TreeViewFieldViewModel> res = new List<TreeViewFieldViewModel>();
        // Children are matched by reference to the Parent object, not by ParentId.
        foreach (TreeViewRowViewModel item in TreeViewRows.Where(row => row.Parent == group))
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
    /// This is true for any row type, group or field, and false when nothing is selected.
    /// </summary>
    private bool IsRowSelected()
    {
        return CurrentSelectedItem is TreeViewRowViewModel;
    }

    private bool IsVariableVisible(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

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

    private bool HasVariableValue(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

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

    private bool IsVariableSelectable(DashboardVariableModel variable)
    {
        if (EnableOnlyDefaultVariables && variable.Predefined)
        {
            return true;
        }
        return !EnableOnlyDefaultVariables;
    }

    private TileFieldViewModel CreateTileFieldViewModel(TileFieldModel filter)
    {
        // This uses the panel's current Connector and FieldName, so the result depends on their
        // values at call time.
        return filter.ToViewModel<TileFieldViewModel>(Connector, FieldName);
    }

    private TileFieldViewModel MakeTileFieldViewModel(TileFieldModel model)
    {
        return model.ToViewModel<TileFieldViewModel>(Connector, FieldName);
    }
}
