/*
 * Adds a new field row to the tile filter tree directly below the selected group row or
 * field-without-value row, then refreshes the tree. The new row is built from the form's tooltip,
 * name and label, the selected fields converted to view models, and the loaded variables filtered
 * and sorted by name. The two branches differ only in the item text they copy, the variable
 * predicate and the conversion method they pass.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using System;
using System.Linq;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class TileFieldFilterViewModel : ModelBase
    {
        /// <summary>
        /// When the selection is neither a group nor a field-without-value row, no row is added and
        /// only the refresh runs.
        /// </summary>
        private async void Update(bool clean)
        {
            // A failure in loading variables or inserting the row is logged at Error level instead
            // of being thrown, and the refresh is then skipped.
            try
            {
                TreeViewGroupViewModel group = CurrentSelectedItem as TreeViewGroupViewModel;

                if (group != null)
                {
                    var variables = await GetVariables();

                    // The node gets a fresh GUID id, so rows added under the same group text still
                    // have distinct ids.
                    var newField = new TreeViewFieldViewModel
                    {
                        Tooltip = FieldTooltip,
                        Name = FieldName,
                        Fields = SelectedFields.Select(CreateTileFieldViewModel),
                        Node = new TreeViewFieldModel()
                        {
                            Id = Guid.NewGuid().ToString(),
                            Text = group.Text
                        },
                        Childs = variables.Where(IsVariableHidden).OrderBy(o => o.Name),
                        Label = FieldLabel
                    };

                    // Subscribing before insertion lets edits to the new row reach
                    // ChangeTreeViewFieldModel as soon as it appears.
                    newField.Changed += ChangeTreeViewFieldModel;
                    // Using the group's index plus one puts the new row directly below it: a group
                    // at index 3 gives a new row at index 4.
                    TreeViewItems.Insert(TreeViewItems.IndexOf(group) + 1, newField);
                }
                else if (CurrentSelectedItem is TreeViewFieldWithoutValueViewModel field)
                {
                    var variables = await GetVariables();

                    var newField = new TreeViewFieldViewModel
                    {
                        Tooltip = FieldTooltip,
                        Name = FieldName,
                        Fields = SelectedFields.Select(MakeTileFieldViewModel),
                        Node = new TreeViewFieldModel()
                        {
                            Id = Guid.NewGuid().ToString(),
                            Text = field.Text
                        },
                        Childs = variables.Where(IsVariableReadOnly).OrderBy(o => o.Name),
                        Label = FieldLabel
                    };

                    newField.Changed += ChangeTreeViewFieldModel;
                    TreeViewItems.Insert(TreeViewItems.IndexOf(field) + 1, newField);
                }

                RefreshTreeView();
            }
            catch (Exception ex)
            {
                this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error);
            }
        }

        // Moved here from the needed piece .TreeRowCommands: only this piece calls them; written against TileFieldModel.ToViewModel and
        // FieldName, which stand nowhere.
        private TileFieldViewModel CreateTileFieldViewModel(TileFieldModel filter)
        {
            // Converts one selected model with the shared Connector and the current FieldName.
            return filter.ToViewModel<TileFieldViewModel>(Connector, FieldName);
        }

        private TileFieldViewModel MakeTileFieldViewModel(TileFieldModel model)
        {
            return model.ToViewModel<TileFieldViewModel>(Connector, FieldName);
        }
    }
}
