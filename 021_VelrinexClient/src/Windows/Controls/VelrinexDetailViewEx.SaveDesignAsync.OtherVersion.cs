/*
 * Saves the detail view's current layout as a named design. It queries for a design row matching
 * the settings owner, a fixed design type and the given name. If no row exists, it serializes the
 * design and stores it as new. Otherwise it asks before overwriting (unless the detail grid
 * requested the save), updates the row, and rewrites other users' stored rows whose content equals
 * the old design. Exceptions are logged and shown to the user, and the method returns false.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
    /// <summary>
    /// Returns true once the design is stored. Returns false if the user declines the overwrite or
    /// any step throws. A true requestSaveFromDetailGrid skips both the confirmation and the
    /// reapply block.
    /// </summary>
    public async Task<bool> SaveDesignAsync(string name, bool saveButtons, bool requestSaveFromDetailGrid) {
        bool success = false;
        try
        {
            // Nothing later restores this, so it stays null even when the save is declined or
            // fails.
            CurrentExtensionModels = null;
            string previousDesignName = SelectedDesignName;
            // The name is switched before the lookup, and only the declined-overwrite path
            // restores it, so an exception leaves the new name selected.
            SelectedDesignName = name;

            ServerConnectorDataTable designTable = new ServerConnectorDataTable(ActualDatabaseSource, NameLookup.GetString(17140), (cFieldNames)null);
            cFilter designFilter = new cFilter();
            cFilter referenceFilter = new cFilter();
            // The owner and type comparison objects are shared by both filters, so the reference
            // query matches on owner and type but never on the design name.
            cFilterComparison ownerComparison = new cFilterComparison(NameLookup.GetString(17108), eFieldComparison.Equal, SettingsProvider.DatabaseSource.ResolveOwnerId(SettingsProvider.SettingsKey));
            designFilter.Comparisons.Add(ownerComparison);
            referenceFilter.Comparisons.Add(ownerComparison);
            cFilterComparison typeComparison = new cFilterComparison(NameLookup.GetString(17088), eFieldComparison.Equal, NameLookup.GetString(91126));
            designFilter.Comparisons.Add(typeComparison);
            referenceFilter.Comparisons.Add(typeComparison);
            designFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(6404), eFieldComparison.Equal, name));
            await designTable.Open(designFilter, null);

            if (designTable.Table.Rows.Count == 0)
            {
                // a new design - store it directly
                string design = SerializeDesign(saveButtons, true);
                // This is assigned before the database write, so a failed write still leaves it
                // holding the unsaved text.
                lastSavedDesign = design;
                await SettingsProvider.DatabaseSource.SaveDesignSettingAsync(SettingsProvider.SettingsKey, true, name, NameLookup.GetString(91126), design);
                success = true;
                return success;
            }

            // Because of the short-circuit, no message box appears when requestSaveFromDetailGrid
            // is true.
            if (!requestSaveFromDetailGrid
                && VelrinexMessageBox.Show(string.Format(UIControlsResources.QuestionOverwriteDesign, name), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
            {
                // overwrite has been denied
                SelectedDesignName = previousDesignName;
                return success;
            }

            // The stored content is read before the update so the loop below can find copies
            // identical to it.
            string oldDesign = Convert.ToString(designTable.Rows[0][NameLookup.GetString(9348)]);
            string newDesign = SerializeDesign(saveButtons, true);
            lastSavedDesign = newDesign;
            await designTable.Edit();
            await designTable.SetFieldValue(NameLookup.GetString(9348), newDesign);
            await designTable.Update();

            // update all stored copies of the old design
            referenceFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(160706), eFieldComparison.Unequal, SettingsProvider.DatabaseSource.CurrentUser.Id));
            // This table opens on SettingsProvider.DatabaseSource, while designTable uses
            // ActualDatabaseSource.
            ServerConnectorDataTable referenceTable = new ServerConnectorDataTable(SettingsProvider.DatabaseSource, NameLookup.GetString(160812), (cFieldNames)null);
            await referenceTable.Open(referenceFilter, null);
            if (referenceTable.Table.Rows.Count > 0)
            {
                foreach (IDataRow row in referenceTable.Table.Rows)
                {
                    // This is an exact ordinal match, so a copy differing by even one character
                    // keeps its old content.
                    if (string.Equals(Convert.ToString(row[NameLookup.GetString(9348)]), oldDesign))
                    {
                        cFields fields = new cFields();
                        fields.Add(NameLookup.GetString(9348)).Value = newDesign;
                        // Each matching row is written with its own call, keyed by that row's
                        // value.
                        await SettingsProvider.DatabaseSource.SaveFieldsAsync(NameLookup.GetString(160812), Convert.ToString(row[NameLookup.GetString(17076)]), fields);
                    }
                }
            }

            // The design is reapplied and persisted only when the active design itself was
            // overwritten; saving under a different existing name leaves SelectedDesignName set to
            // the new name without reapplying.
            if (!requestSaveFromDetailGrid && string.Equals(previousDesignName, name))
            {
                // The id is read from designTable before the design list is refreshed and the
                // design reapplied.
                string designId = designTable.Fields[NameLookup.GetString(17076)].ValueString;
                await RefreshDesignListAsync(true);
                ShowEditMode();
                SelectedDesignName = name;
                await ApplyDesignAsync(DesignContainer, newDesign, false);
                SetModified(true);
                SetActiveDesignId(designId);
                await SaveSettingsAsync();
            }
            success = true;
        }
        catch (Exception ex)
        {
            // After logging and showing the error, success is still false, which the final return
            // reports.
            this.LogError(ex, NameLookup.GetString(192820));
            VelrinexMessageBox.Show(string.Format(UIControlsResources.ErrorSavingDesign, ex.Message), MessageBoxButton.OK, MessageBoxImage.Information, null, true);
        }
        return success;
    }
}
