/*
 * Inserts a new subfilter row directly below the focused tree row, but only when that row is a
 * group or a field-without-value row, then refreshes the tree. The scope's variables are fetched
 * first. Groups offer those passing IsVariableRequired and field rows those passing
 * IsVariableSelectable, sorted by display name. The new row gets a fresh GUID as BelowNr, the
 * focused row's Nr as RelativeToNr, and this model's ResourceTag and FieldName.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Models.TreeViewModels;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using System;
using System.Linq;
using static Velrinex.Types.TransferTypes.Dashboard.DashboardEnums;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    /// <summary>
    /// Wird für eine Viewmodel zur Konfiguration der TileFieldFilter verwendet
    /// </summary>
    public partial class TileFieldFilterViewModel : ModelBase
    {
        /// <summary>
        /// Fügt ein Subfilter-Element nach dem aktuell verwendeten hinzu
        /// </summary>
        private async void AddSubFilterBelow()
        {
            // Because the method is async void, callers cannot await it or catch its exceptions,
            // so failures are handled here.
            try
            {
                // The variables are fetched before the focus check, so this call runs even when no
                // row gets inserted.
                var registeredVariables = await GetVariablesForScopeAsync();

                var groupElement = CurrentFocusedElement as TreeViewGroupViewModel;
                if (groupElement != null)
                {
                    // The new row goes right after the focused one. For example, a group at index
                    // 3 yields index 4, and the old row 4 shifts down.
                    var row = Items.IndexOf(groupElement) + 1;
                    Items.Insert(row, new TreeViewSubfilterViewModel()
                    {
                        RowModel = new TreeViewSubfilterModel()
                        {
                            BelowNr = Guid.NewGuid().ToString(),
                            RelativeToNr = groupElement.Nr
                        },
                        AvailableVariables = registeredVariables.Where(IsVariableRequired).OrderBy(x => x.DisplayName),
                        ResourceTag = ResourceTag,
                        FieldName = FieldName,
                    });
                }
                else
                {
                    // Any other focus, including null, inserts nothing.
                    var fieldFilterElement = CurrentFocusedElement as TreeViewFieldWithoutValueViewModel;
                    if (fieldFilterElement != null)
                    {
                        // Metadatafeld kein Wert
                        var row = Items.IndexOf(fieldFilterElement) + 1;
                        Items.Insert(row, new TreeViewSubfilterViewModel()
                        {
                            RowModel = new TreeViewSubfilterModel()
                            {
                                BelowNr = Guid.NewGuid().ToString(),
                                RelativeToNr = fieldFilterElement.Nr
                            },
                            AvailableVariables = registeredVariables.Where(IsVariableSelectable).OrderBy(x => x.DisplayName),
                            ResourceTag = ResourceTag,
                            FieldName = FieldName,
                        });
                    }
                }

                // Runs whether or not a row was inserted.
                RefreshTreeView();
            }
            catch (Exception ex)
            {
                this.Log(ex, ex.Message, true, global::Common.Logging.LogLevel.Error, "DashboardFilterViewModel.AddFieldFilterBelow() Failed");
            }
        }
    }
}
