/*
 * Renames a saved setting when the user double-clicks it in the settings grid. The handler asks
 * for a new name, fetches the setting's JSON content from the server if the item does not hold it
 * yet, writes the trimmed name into both that JSON and the record's name field, and saves the
 * entry. It then updates the local item and reloads the settings list.
 */
using Velrinex.Client.Controls.Dashboard.Models;
using System;
using System.Windows.Input;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Types = Velrinex.Types;
using System.Windows;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Common.Logging;
using static Velrinex.Client.Windows.Controls.VelrinexControlHelper;
using static Velrinex.Client.Common.Logging.Logger;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using DevExpress.Xpf.Core;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSettingNameSelection
    {
        private async void GridViewSettings_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.LogDebug("Renaming setting", null, nameof(GridViewSettings_OnMouseDoubleClick));
            if (ListBoxSettings.SelectedItem == null)
                return;
            // The event is marked handled only once a selection exists, so double-clicks on empty
            // space pass through.
            e.Handled = true;
            if (!(ListBoxSettings.SelectedItem is SettingObjectModel item))
                return;
            var input = new WindowTextInput(Lang.CreateTitle, Lang.EnterSettingName, item.Name, Visibility.Collapsed, null, false);
            input.Owner = Misc.GetOwnerWindow();
            try
            {
                try
                {
                    input.ShowDialog();
                    // A null or false dialog result means the user cancelled, and nothing is
                    // saved.
                    if (!input.DialogResult.HasValue || !input.DialogResult.Value)
                        return;
                    // A whitespace-only entry such as "   " trims to length 0 and is rejected.
                    if (input.InputText.Trim().Length <= 0)
                    {
                        VelrinexMessageBox.Show(Lang.NameMustNotBeEmpty, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                        return;
                    }

                    var fields = new cFields();
                    string ret = input.InputText.Trim();
                    if (item.Value == null)
                    {
                        // A null Value means the content was never fetched, so only the content
                        // column of the row whose id equals the item GUID is loaded.
                        var table = new ServerConnectorDataTable(Connector, Constants.settings, new cFieldNames { Constants.content });
                        var filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(Constants.id, Types.eFieldComparison.Equal, item.GUID));
                        await table.Load(filter, null);
                        if (table.Count > 0)
                            item.Value = table.Rows[0][Constants.content].ToString();
                    }

                    var jsonContent = JObject.Parse(item.Value);
                    // The name lives in two places, the JSON content and the separate name field,
                    // and both get the same trimmed text.
                    jsonContent[Constants.name] = ret;
                    string content = jsonContent.ToString();
                    fields[Constants.name].Value = ret;
                    fields[Constants.content].Value = content;
                    await Connector.UpdateEntry(Constants.settings, item.GUID, fields);
                    // The local item changes only after UpdateEntry returns; if the update throws,
                    // the catch reports the error and the item keeps its old name.
                    item.Name = input.InputText.Trim();
                    await LoadSettings(true);
                    item.Value = content;
                    await LoadSettings(true);
                }
                catch (Exception exc)
                {
                    this.LogError(exc, nameof(GridViewSettings_OnMouseDoubleClick));
                    Dialog.Show(Lang.Error + exc.Message, DialogButtons.Ok);
                }
            }
            finally
            {
                // This runs on every exit from the try block, including the cancel and empty-name
                // returns.
                Misc.SetBusy(false);
            }
        }
    }
}
