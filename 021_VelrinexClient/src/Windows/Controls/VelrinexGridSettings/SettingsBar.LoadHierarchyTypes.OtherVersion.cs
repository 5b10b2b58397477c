/*
 * Fills the hierarchy list box with the localized names of the hierarchy types the grid reports as
 * possible and preselects the entry for the grid's current type. For master-detail it also loads
 * the detail objects and reselects the one matching MatchesFieldFilter. Both list boxes have their
 * selection handlers unhooked for the rebuild and hooked back at the end, so programmatic changes
 * do not reach them. A static helper makes sure a content control shows a settings bar bound to a
 * given grid, replacing any bar bound to another grid.
 */
#pragma warning disable CS1591

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    using Velrinex.Client.Windows.Basics;
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Velrinex.Client.Common.Utils;
    using System.Threading.Tasks;
    using Velrinex.Client.Windows.DataLayer;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Database;

    /// <summary>
    /// Interaktionslogik für Settingsbar.xaml
    /// </summary>
    public partial class SettingsBar : UserControl
    {
        #region OnGridChangedEvent

        private async Task LoadHierarchyTypesAsync()
        {
            this.lbHierarchy.SelectionChanged -= OnHierarchySelectionChangedAsync; // disable event handler to avoid loop
            this.lbHierarchy.Items.Clear();
            lbDetailObjects.SelectionChanged -= OnDetailSelectionChangedAsync; // disable event handler to avoid loop

            // Items are added in the fixed order Flat, TreeView, MasterDetail, so each entry's
            // index depends on which earlier types were available.
            var listOfPossible = await grid.GetGridPossibilities();
            if (listOfPossible.Contains(GridHierarchyType.Flat))
            {
                this.lbHierarchy.Items.Add(VelrinexCommon.Language.cLanguage.GetText(ETextTypes.System, (int)GridHierarchyType.Flat));
                this.lbHierarchy.SelectedIndex = pendingCount;
            }
            if (listOfPossible.Contains(GridHierarchyType.TreeView))
            {
                this.lbHierarchy.Items.Add(VelrinexCommon.Language.cLanguage.GetText(ETextTypes.System, (int)GridHierarchyType.TreeView));
                if (grid.HierarchyType == GridHierarchyType.TreeView)
                    this.lbHierarchy.SelectedIndex = initState;
            }
            if (listOfPossible.Contains(GridHierarchyType.MasterDetail))
            {
                this.lbHierarchy.Items.Add(VelrinexCommon.Language.cLanguage.GetText(ETextTypes.System, (int)GridHierarchyType.MasterDetail));

                // The count shows where MasterDetail landed: with two items it is index 1, so
                // loadState becomes 1; with all three it is index 2 and TreeView is index 1,
                // giving loadState 2 and initState 1. With only one item neither branch runs and
                // both fields keep their earlier values.
                if (this.lbHierarchy.Items.Count == 2)
                {
                    initState = -1;
                    loadState = 1;
                }
                else if (this.lbHierarchy.Items.Count == 3)
                {
                    initState = 1;
                    loadState = 2;
                }

                if (grid.HierarchyType == GridHierarchyType.MasterDetail)
                {
                    this.lbHierarchy.SelectedIndex = loadState;

                    // Detail objects must be loaded before the previous selection can be looked up
                    // among them.
                    await LoadDetailObjectsAsync();

                    // If no item matches, FirstOrDefault yields null, IndexOf returns -1, and the
                    // detail list is left with no selection.
                    var previouslySelectedItem = lbDetailObjects.Items.Cast<cChildDatabaseObject>().FirstOrDefault(MatchesFieldFilter);

                    lbDetailObjects.SelectedIndex = lbDetailObjects.Items.IndexOf(previouslySelectedItem);
                    // Removing before adding keeps the handler attached only once, since removing
                    // an unattached handler does nothing; the same pair at the end then does not
                    // attach it twice.
                    lbDetailObjects.SelectionChanged -= OnDetailSelectionChangedAsync;
                    lbDetailObjects.SelectionChanged += OnDetailSelectionChangedAsync; // turn event handler back on
                }
            }

            this.lbHierarchy.SelectionChanged += OnHierarchySelectionChangedAsync; // turn event handler back on
            lbDetailObjects.SelectionChanged -= OnDetailSelectionChangedAsync;
            lbDetailObjects.SelectionChanged += OnDetailSelectionChangedAsync; // turn event handler back on
        }

        #endregion

        public static async Task EnsureSettingsBarAsync(ContentControl parentContentControl, VelrinexGrid grid)
        {
            SettingsBar settings = parentContentControl.Content as SettingsBar;

            // A bar already bound to this grid is kept as is.
            if (settings != null && settings.DataGrid == grid)
                return;

            // The old bar is detached from its grid before a new bar replaces it.
            if (settings != null)
                settings.DetachFromGrid();

            // DataGrid is set in the initializer, before InitializeAsync runs, so initialization
            // works against the new grid.
            parentContentControl.Content = settings = new SettingsBar { DataGrid = grid };

            await settings.InitializeAsync();
        }
    }
}
