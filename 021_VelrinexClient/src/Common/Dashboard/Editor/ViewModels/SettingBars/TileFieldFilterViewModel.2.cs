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
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private void InsertSubfilterAfterSelection()
    {
        TreeViewGroupViewModel rowGr = SelectedItem as TreeViewGroupViewModel;
        if (rowGr != null)
        {
            var rows = Rows;
            // If the row is not in Rows, IndexOf gives -1, so the new group goes in at position 0.
            int index = Rows.IndexOf(rowGr) + 1;
            TreeViewGroupViewModel newGroup = new TreeViewGroupViewModel();
            // The new group copies the selected row's ParentId, so it becomes a sibling of that
            // row placed right after it, not a child.
            newGroup.AddValue(new TreeViewGroupModel {
                Id = Guid.NewGuid().ToString(), ParentId = rowGr.ParentId
            });
            rows.Insert(index, newGroup);
        }
        else
        {
            TreeViewFieldWithoutValueViewModel row = SelectedItem as TreeViewFieldWithoutValueViewModel;
            if (row != null)
            {
                var rows = Rows;
                int index = Rows.IndexOf(row) + 1;
                TreeViewGroupViewModel newGroup = new TreeViewGroupViewModel();
                newGroup.AddValue(new TreeViewGroupModel {
                    Id = Guid.NewGuid().ToString(), ParentId = row.ParentId
                });
                rows.Insert(index, newGroup);
            }
        }
        // This runs even when nothing was inserted, for example when the selection is neither a
        // group nor a field without value.
        SaveRows();
    }

    private void RemoveSelectedGroup()
    {
        TreeViewGroupViewModel rowGr = SelectedItem as TreeViewGroupViewModel;
        if (rowGr != null)
        {
            // GetSubfieldsOfGroup returns a finished list, so removing from Rows inside this loop
            // does not change the collection being enumerated.
            foreach (TreeViewFieldViewModel item in GetSubfieldsOfGroup(rowGr))
            {
                Rows.Remove(item);
            }
            // The group row is removed after its fields.
            Rows.Remove(rowGr);
        }
        else
        {
            // Any other selected row is removed on its own, with no search for children.
            TreeViewRowViewModel row = SelectedItem as TreeViewRowViewModel;
            if (row != null)
            {
                Rows.Remove(row);
            }
        }
        SaveRows();
    }

    /// <summary>
    /// This descends into nested groups but collects only field rows. Nested group rows are not
    /// added to the result. An empty group gives an empty list.
    /// </summary>
    private IEnumerable<TreeViewFieldViewModel> GetSubfieldsOfGroup(TreeViewGroupViewModel group)
    {
        List<TreeViewFieldViewModel> res = new List<TreeViewFieldViewModel>();
        // Children are matched by reference to the Parent object, not by ParentId.
        foreach (TreeViewRowViewModel item in Rows.Where(row => row.Parent == group))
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
        return SelectedItem is TreeViewRowViewModel;
    }

    private bool IsVariableVisible(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool IsVariableIncluded(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool MatchesVariableFilter(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool HasVariableValue(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool CanFilterByVariable(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool IsVariableApplicable(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool IsVariableReadOnly(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool IsVariableRequired(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
    }

    private bool IsVariableSelectable(DashboardVariableModel variable)
    {
        if (Filter2Enabled && variable.IsEnabled)
        {
            return true;
        }
        return !Filter2Enabled;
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
