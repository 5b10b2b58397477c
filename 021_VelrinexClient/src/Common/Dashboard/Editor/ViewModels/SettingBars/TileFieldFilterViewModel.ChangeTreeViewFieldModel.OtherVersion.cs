/*
 * Swaps a tree view filter row for a row of another kind when that row raises its change-model
 * request. The handler loads the dashboard variables first. It picks a branch by the exact runtime
 * type of the sender's row model and builds the replacement with the same Connection, SourceTable
 * and Tile. It then writes the replacement into TreeViewRows at the sender's index. Each
 * replacement is subscribed back to this handler, so it can request its own swap later.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using System;
using System.Linq;
using System.Windows;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class TileFieldFilterViewModel : ModelBase
    {
        /// <summary>
        /// The method is async void to fit the event signature, and the caller cannot await it, so
        /// the whole body sits inside the try and failures surface only in the log.
        /// </summary>
        private async void ChangeTreeViewFieldModel(object sender, RoutedEventArgs e)
        {
            try
            {
                // The variables are loaded before any checks, so every call pays for this load
                // even when the sender is rejected just below. Each branch filters this same list
                // by its own predicate and sorts it by Name.
                var variables = await GetDashboardVariablesAsync();

                var withoutValue = sender as TreeViewFieldWithoutValueViewModel;
                // A sender that is not this view model type, or one with no Criteria, ends the
                // call without changing TreeViewRows.
                if (withoutValue?.Criteria == null)
                {
                    return;
                }

                // GetType() equality matches only that exact class, not subclasses. A row model of
                // a type that none of the three branches names leaves the row untouched.
                if (withoutValue.RowModel.GetType() == typeof(TreeViewFieldWithValue2Model))
                {
                    var fieldViewModel = sender as TreeViewFieldViewModel;
                    // A row already in the two-value form may become a variable tree row; a row of
                    // any other form falls through and is rebuilt in the two-value form below.
                    if (fieldViewModel != null
                        && fieldViewModel.GetType() == typeof(TreeViewFieldWithValue2ViewModel))
                    {
                        var variable = fieldViewModel.DashboardVariable as DashboardVariableViewModel;
                        // Only a variable shown as a selection box can drive a variable tree. Any
                        // other variable, or no variable, leaves the row as it is.
                        if (variable == null || variable.VariableModel.ControlType != ControlType.SelectionBox)
                        {
                            return;
                        }

                        // The field is looked up by source table name and field name on the
                        // current connection. If nothing is found or the result has no Table, the
                        // row is still built, just without a DatabaseObject.
                        var dbField = await cField.LoadAsync(Connection, SourceTable.Name,
                            fieldViewModel.DatabaseField.Name, null);

                        var newRowWithVarTreeView = new TreeViewFieldWithValue2ModelWithVarTreeViewViewModel
                        {
                            Connection = Connection,
                            SourceTable = SourceTable,
                            Model = new TreeViewFieldWithValue2ModelWithVarTreeView((TreeViewRowModel)fieldViewModel.RowModel),
                            Variables = variables.Where(CanFilterByVariable).OrderBy(x => x.Name),
                            Tile = Tile
                        };

                        if (dbField?.Table != null)
                        {
                            newRowWithVarTreeView.DatabaseObject = new DatabaseObjectModel { Id = dbField.Id };
                        }

                        newRowWithVarTreeView.ChangeModelRequested += ChangeTreeViewFieldModel;
                        // Swapping by index keeps the row's position. If the sender is no longer
                        // in TreeViewRows, IndexOf gives -1 and the indexer throws, which the catch logs.
                        TreeViewRows[TreeViewRows.IndexOf(fieldViewModel)] = newRowWithVarTreeView;
                        return;
                    }

                    // The row is built from the without-value row's SelectedField only, so the
                    // selected field carries over while no other state from the old row is passed
                    // in.
                    var newRowWithValue = new TreeViewFieldWithValue2ViewModel
                    {
                        Connection = Connection,
                        SourceTable = SourceTable,
                        Model = new TreeViewFieldWithValue2Model(withoutValue.SelectedField),
                        Variables = variables.Where(AcceptsVariableValue).OrderBy(x => x.Name),
                        Tile = Tile
                    };
                    newRowWithValue.ChangeModelRequested += ChangeTreeViewFieldModel;
                    TreeViewRows[TreeViewRows.IndexOf(withoutValue)] = newRowWithValue;
                }
                else if (withoutValue.RowModel.GetType() == typeof(TreeViewFieldModel))
                {
                    var fieldViewModel = sender as TreeViewFieldViewModel;
                    if (fieldViewModel != null)
                    {
                        var variable = fieldViewModel.DashboardVariable as DashboardVariableViewModel;
                        // Unlike the two-value branch, this check also returns when the variable's
                        // own ControlType is null, before VariableModel is read.
                        if (variable?.ControlType == null || variable.VariableModel.ControlType != ControlType.SelectionBox)
                        {
                            return;
                        }

                        var dbField = await cField.LoadAsync(Connection, SourceTable.Name,
                            fieldViewModel.DatabaseField.Name, null);

                        var newRowWithVar = new TreeViewFieldWithVarTreeViewViewModel
                        {
                            Connection = Connection,
                            SourceTable = SourceTable,
                            Model = new TreeViewFieldModelWithVarTreeView((TreeViewRowModel)fieldViewModel.RowModel),
                            Variables = variables.Where(IsVariableVisible).OrderBy(x => x.Name),
                            Tile = Tile
                        };

                        if (dbField?.Table != null)
                        {
                            newRowWithVar.DatabaseObject = new DatabaseObjectModel { Id = dbField.Id };
                        }

                        newRowWithVar.ChangeModelRequested += ChangeTreeViewFieldModel;
                        // Replacing at the same index keeps the row in its place in the list. A -1
                        // index throws into the catch, as above.
                        TreeViewRows[TreeViewRows.IndexOf(fieldViewModel)] = newRowWithVar;
                    }
                    else
                    {
                        // This branch is reached when the sender is not a TreeViewFieldViewModel.
                        // The plain field row is rebuilt from SelectedField.
                        var newRow = new TreeViewFieldViewModel
                        {
                            Connection = Connection,
                            SourceTable = SourceTable,
                            RowModel = new TreeViewFieldModel(withoutValue.SelectedField),
                            Variables = variables.Where(MatchesVariableFilter).OrderBy(x => x.Name),
                            Tile = Tile
                        };
                        newRow.ChangeModelRequested += ChangeTreeViewFieldModel;
                        TreeViewRows[TreeViewRows.IndexOf(withoutValue)] = newRow;
                    }
                }
                else if (withoutValue.RowModel.GetType() == typeof(TreeViewFieldWithoutValueModel))
                {
                    // A row already in the without-value form is replaced by a fresh row of the
                    // same form. This refreshes its AvailableVariables from the variables just
                    // loaded.
                    var lastWithoutValue = new TreeViewFieldWithoutValueViewModel
                    {
                        Connection = Connection,
                        SourceTable = SourceTable,
                        RowModel = new TreeViewFieldWithoutValueModel(withoutValue.SelectedField),
                        AvailableVariables = variables.Where(HasVariableValue).OrderBy(x => x.Name),
                        Tile = Tile
                    };
                    lastWithoutValue.ChangeModelRequested += ChangeTreeViewFieldModel;
                    TreeViewRows[TreeViewRows.IndexOf(withoutValue)] = lastWithoutValue;
                }
            }
            catch (Exception ex)
            {
                // Every exception from the loads, the casts or the index swaps ends here. It is
                // logged at Error level instead of escaping the async void handler.
                this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, "");
            }
        }
    }
}
