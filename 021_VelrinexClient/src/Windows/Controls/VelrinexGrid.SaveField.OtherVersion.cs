/*
 * Saves one field value on the grid's secondary data table and refreshes the matching row of the
 * result table. SaveFieldAsync first commits pending changes, then hands off to
 * SaveInternalFieldAsync without a list index. The internal method loads the secondary data if
 * needed, sets the field, and finds the edited row by a key field. It then reloads that row and
 * returns the reload's string, or an empty string if nothing was saved or the save failed.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, Velrinex.Forms.IDesktop, System.IDisposable, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainerCore, Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement, Velrinex.Client.Windows.Controls.Classes.IReportUIGrid, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainerBase, System.Windows.Markup.IComponentConnector
    {
        public async Task<string> SaveFieldAsync(string fieldName, object value)
        {
            // A failed commit does not block the save: the exception is only logged and the field
            // write still runs.
            try
            {
                await CommitPendingChangesAsync();
            }
            catch (Exception ex)
            {
                this.LogError(ex, NameLookup.Get(194144, NameLookup.ResourceSet));
            }

            // The null list index is passed on to LoadSecondaryDataAsync if the secondary data has
            // to be loaded.
            return await SaveInternalFieldAsync(fieldName, value, null);
        }

        private async Task<string> SaveInternalFieldAsync(string fieldName, object value, int? listIndex)
        {
            string category = NameLookup.Get(193864, NameLookup.ResourceSet);

            LogWriter.Debug(this, $"{category}{NameLookup.Get(4232, NameLookup.ResourceSet)}{fieldName}{NameLookup.Get(17218, NameLookup.ResourceSet)}{value}{NameLookup.Get(193894, NameLookup.ResourceSet)}{ConnectorDataTable.ObjectName}", null, category);

            string result = string.Empty;

            // The flag is only set here, never cleared, so a later load step can see it.
            if (RequiresInitialLoad)
            {
                isFirstLoad = true;
            }

            // Loading happens only when the table or its Fields is null.
            if (secondaryDataTable?.Fields == null)
            {
                LogWriter.Debug(this, NameLookup.Get(192660, NameLookup.ResourceSet), null, category);
                await LoadSecondaryDataAsync(listIndex);
            }

            // Checked again because loading may still leave Fields null; then nothing is saved and
            // the empty result is returned.
            if (secondaryDataTable?.Fields != null)
            {
                LogWriter.Debug(this, NameLookup.Get(193936, NameLookup.ResourceSet), null, category);

                cField field = ((SafeDictionary<string, cField>)secondaryDataTable.Fields)[fieldName];

                try
                {
                    await secondaryDataTable.SetFieldValue(field, value, true);

                    // The key field is read after the write and looked up under the same name in
                    // ResultTable, so both tables must share that column.
                    string keyValue = ((SafeDictionary<string, cField>)secondaryDataTable.Fields)[NameLookup.Get(17076, NameLookup.ResourceSet)].Value;
                    int rowIndex = ResultTable.GetRowIndex(NameLookup.Get(17076, NameLookup.ResourceSet), keyValue);

                    // This is the only assignment of result, so any exception before or during the
                    // reload leaves it empty.
                    result = await ReloadRowAsync(rowIndex);
                }
                catch (Exception ex)
                {
                    LogWriter.Error(this, string.Format(NameLookup.Get(194046, NameLookup.ResourceSet), field.Name), ex, category);
                    ShowException(ex, ErrorTexts.SaveFieldFailed, false, global::Common.Logging.LogLevel.Error, category);
                }
            }

            // The closing log line runs on every path, including failures.
            LogWriter.Debug(this, $"{category}{NameLookup.Get(4232, NameLookup.ResourceSet)}{fieldName}{NameLookup.Get(17218, NameLookup.ResourceSet)}{value}{NameLookup.Get(194098, NameLookup.ResourceSet)}{ConnectorDataTable.ObjectName}", null, category);

            return result;
        }
    }
}
