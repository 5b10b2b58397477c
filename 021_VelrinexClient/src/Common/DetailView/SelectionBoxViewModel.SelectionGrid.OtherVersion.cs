/*
 * Lets the user pick a row through a selection dialog and keeps the backing selection grid
 * current. SelectAsync assigns the picked row, or the last value if the dialog returns nothing.
 * EnsureSelectionGridAsync rebuilds the grid when its object type or settings instance changed,
 * and otherwise reloads it.
 */
using System.Threading.Tasks;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Controls.Dashboard.Models;

namespace Velrinex.Client.Common.DetailView {

    public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch {

        public async Task SelectAsync() {
            await OpenDialogAsync();

            GridDataRow selectedRow = await ShowSelectionDialogAsync();

            // A null dialog result leaves the selection at LastValue rather than clearing it.
            SelectedRow = selectedRow ?? LastValue;

            SelectionGridViewModel?.EnsureCache();

            lastValue = null;
        }

        public async Task EnsureSelectionGridAsync() {
            // The object casts make this a reference comparison, so only a different ForeignType
            // instance forces a rebuild.
            bool recreate = SelectionGridViewModel == null
                || (object)SelectionGridViewModel.ObjectType != (object)ForeignType;

            if (!recreate) {
                // Rebuild the grid only when its saved layout has changed
                object previousSettings = SelectionGridViewModel.Settings;
                SettingObjectModel settings = await GetSettingsAsync();
                // Reference comparison: a freshly returned settings instance triggers a rebuild
                // even if its contents match.
                recreate = previousSettings != (object)settings;
            }

            if (recreate) {
                SelectionGridViewModel = await SelectionGridViewModel.CreateAsync(
                    new ObjectInfoGridArgs {
                        ObjectType = ForeignType,
                        Filters = null,
                        FilterText = null,
                        ColumnName = ColumnName,
                        Settings = await GetSettingsAsync(),
                        InitialObjects = null,
                        MaxCount = null,
                        Options = null,
                    },
                    false
                );

                if (SelectionGridViewModel.Objects == null) {
                    int rowLimit = SelectionGridViewModel.RowLimit;
                    // The row limit is lowered only for this first load and restored right after,
                    // so later loads use the original limit.
                    SelectionGridViewModel.RowLimit = 2;
                    await SelectionGridViewModel.LoadGridAsync();
                    SelectionGridViewModel.RowLimit = rowLimit;
                }
            } else if (SelectionGridViewModel != null) {
                await ReloadGridAsync();
            }
        }
    }
}
