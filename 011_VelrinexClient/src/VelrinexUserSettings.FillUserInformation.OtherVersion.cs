/*
 * Copies stored per-user settings rows of the "velrinex_defaults" table from one source user to
 * each user selected in the list. The source rows are read once. Then, for each target user, a
 * plugin server command runs first, and each source row is written onto that user's matching row
 * or onto a new one. Two check boxes change the run: one limits the rows that are read, and the
 * other merges only the JSON "tree" into existing content instead of overwriting it. Progress is
 * shown on one of two buttons, chosen by whether sourceUserGuid is set.
 */
namespace Velrinex.Client
{
    using DevExpress.Xpf.Core;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Json;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Common.Models;
    using Velrinex.Database;
    using Velrinex.Types;
    using Velrinex.Client.Common.Utils;
    using System;

    using System.Collections.Generic;

    using System.Linq;

    using System.Threading.Tasks;

    using System.Windows;

    using System.Windows.Controls;

    using Velrinex.Client.Windows.Controls;

    /// <summary>
    /// Interaktionslogik für VelrinexUserSettings.xaml
    /// </summary>
    public partial class VelrinexUserSettings : UserControl, IPluginObject, IDesktopUserControl
    {
        /// <summary>
        /// Copies the source user's "velrinex_defaults" rows to every user selected in
        /// ListBoxUsers, one user at a time, with the busy state held for the whole run.
        /// </summary>
        private async Task FillUserInformation()
        {
            // The finally block clears the busy state on every exit, including the early return
            // when no user is selected.
            try
            {
                SetBusy(true);

                // When sourceUserGuid is null, the logged-in user's own settings are the source.
                string userGuid = sourceUserGuid ?? this.Module.ServerConnector.UserGuid;

                ServerConnectorDataTable userData = new ServerConnectorDataTable(this.Module, "velrinex_defaults");

                // Filter auf aktuellen User
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("velrinex_defaults_userguid", eFieldComparison.Equal, userGuid));
                // Dashboard-only mode adds a second comparison, so only rows whose kind is
                // "userprefs" are read.
                if (ChkDashboardOnly.IsChecked == true)
                {
                    filter.Comparisons.Add(new cFilterComparison("velrinex_defaults_kind", eFieldComparison.Equal, "userprefs"));
                }
                // The source rows are read once, before the user loop, and the same rows are
                // applied to every target user.
                await ServerConnectorDataLayer.ReadAllRows(userData, filter, null);

                // This one table object is used for every target lookup, edit and insert.
                ServerConnectorDataTable targetData = new ServerConnectorDataTable(this.Module, "velrinex_defaults");
                // This is a 1-based counter used for the progress text. For the third of five
                // selected users, the format gets 3 and 5.
                int step = 1;

                // The source rows have already been read at this point, but with no selection
                // nothing is written.
                if (this.ListBoxUsers.SelectedItems.Count == 0)
                {
                    VelrinexMessageBox.Show(Strings.NoUserSelected, DialogButtons.Ok, null, MessageBoxImage.None);
                    return;
                }

                foreach (SelectedUserItem userItem in this.ListBoxUsers.SelectedItems)
                {
                    // Progress goes to the button that matches the mode: a set source user means
                    // the other-user button.
                    if (sourceUserGuid != null)
                    {
                        ButtonSetValuesOtherUser.Content = String.Format(Strings.ApplyingValuesFormat, step, this.ListBoxUsers.SelectedItems.Count);
                        ButtonSetValuesOtherUser.Refresh();
                    }
                    else
                    {
                        ButtonSetValues.Content = String.Format(Strings.ApplyingValuesFormat, step, this.ListBoxUsers.SelectedItems.Count);
                        ButtonSetValues.Refresh();
                    }

                    Velrinex.Database.cFields customparames = new Velrinex.Database.cFields();
                    customparames.Add("preset_values").Value = true;

                    // This runs with preset_values set to true for the target user, before any of
                    // that user's rows are written.
                    await this.Module.ExecuteCommand("execute_pluginservercommand", userItem.GUID, customparames);

                    foreach (IDataRow row in (IEnumerable<IDataRow>)userData.Rows)
                    {
                        string rowModelName = this.Module.GetModelName(row["velrinex_defaults_column1"].ToString());
                        string kind = row["velrinex_defaults_kind"].ToString();

                        DatabaseObjectModel currentModel = this.CurrentObject.Model;
                        string currentModelName = currentModel != null ? currentModel.Name : null;
                        // A row is skipped only when the current object has a model and the row's
                        // column1 maps to a different model name. With no model, every row is
                        // copied.
                        if (currentModelName != null && rowModelName != currentModelName)
                        {
                            continue;
                        }

                        // Column1, kind, target user and column2 together find the target row.
                        // Column3 and the JSON content are the values that get copied.
                        cFilter targetFilter = new cFilter();
                        targetFilter.Comparisons.Add(new cFilterComparison("velrinex_defaults_column1", eFieldComparison.Equal, row["velrinex_defaults_column1"]));
                        targetFilter.Comparisons.Add(new cFilterComparison("velrinex_defaults_kind", eFieldComparison.Equal, row["velrinex_defaults_kind"]));
                        targetFilter.Comparisons.Add(new cFilterComparison("velrinex_defaults_userguid", eFieldComparison.Equal, userItem.GUID));
                        targetFilter.Comparisons.Add(new cFilterComparison("velrinex_defaults_column2", eFieldComparison.Equal, row["velrinex_defaults_column2"]));
                        await ServerConnectorDataLayer.ReadAllRows(targetData, targetFilter, null);

                        // An existing match is edited. Otherwise a new row is added, and its four
                        // key fields are set from the source row and the target user.
                        if (((IEnumerable<IDataRow>)targetData.Rows).Count() > 0)
                        {
                            await targetData.Edit();
                        }
                        else
                        {
                            await targetData.AddNew();
                            targetData.Fields["velrinex_defaults_column1"].Value = row["velrinex_defaults_column1"];
                            targetData.Fields["velrinex_defaults_kind"].Value = row["velrinex_defaults_kind"];
                            targetData.Fields["velrinex_defaults_column2"].Value = row["velrinex_defaults_column2"];
                            targetData.Fields["velrinex_defaults_userguid"].Value = userItem.GUID;
                        }
                        // Column3 is overwritten in both the edit case and the insert case.
                        targetData.Fields["velrinex_defaults_column3"].Value = row["velrinex_defaults_column3"];

                        if (ChkFilterOnly.IsChecked == true)
                        {
                            string content = row["velrinex_defaults_jsoncontent"].ToString();
                            string existingContent = targetData.Fields["velrinex_defaults_jsoncontent"].ToString();
                            // If the target has no JSON content yet, the full source content is
                            // copied unchanged.
                            if (existingContent == String.Empty)
                            {
                                targetData.Fields["velrinex_defaults_jsoncontent"].Value = content;
                            }
                            else
                            {
                                JsonElement json = new JsonElement(content);
                                // When the source JSON has no "tree" element, continue moves to
                                // the next source row, and Update is not called for this one.
                                if ((object)json.Elements["tree"] == null)
                                {
                                    continue;
                                }

                                // Only the source's "tree" is parsed. MergeTree combines it with
                                // the target's existing JSON, and the result is stored.
                                var tree = new Json().Parse(json.Elements["tree"].ToString());
                                JsonElement existingJson = new JsonElement(existingContent);
                                targetData.Fields["velrinex_defaults_jsoncontent"].Value = this.MergeTree(existingJson, tree);
                            }
                            // This Update has no inner try, so a failure here ends the whole run
                            // through the outer catch.
                            await targetData.Update();
                        }
                        else
                        {
                            // For "special_kind" rows, content that is empty or starts with
                            // "prefix" (ordinal comparison) is stored as null. Any other content
                            // is copied as is.
                            if (kind == "special_kind")
                            {
                                string content = row["velrinex_defaults_jsoncontent"].ToString();
                                if (content != String.Empty)
                                {
                                    targetData.Fields["velrinex_defaults_jsoncontent"].Value = content.StartsWith("prefix", StringComparison.Ordinal) ? null : row["velrinex_defaults_jsoncontent"];
                                }
                                else
                                {
                                    targetData.Fields["velrinex_defaults_jsoncontent"].Value = null;
                                }
                            }
                            else
                            {
                                targetData.Fields["velrinex_defaults_jsoncontent"].Value = row["velrinex_defaults_jsoncontent"];
                            }

                            // A failed save in this branch is only logged, and the loop goes on
                            // with the next row.
                            try
                            {
                                await targetData.Update();
                            }
                            catch (Exception ex)
                            {
                                this.LogError(ex, "Saving user defaults failed");
                            }
                        }
                    }

                    // The counter advances once per target user, not once per row.
                    step++;
                }

                // This message appears after all users are processed, even if some saves were
                // logged as failed.
                VelrinexMessageBox.Show(Strings.ValuesApplied, DialogButtons.Ok, null, MessageBoxImage.None);
            }
            catch (Exception ex)
            {
                // A failure while reading, while running the command or while saving in
                // filter-only mode skips the remaining users. The exception message is shown in
                // the dialog.
                this.LogError(ex, "Saving user defaults failed");
                VelrinexMessageBox.Show(String.Format(Strings.ApplyValuesFailedFormat, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None);
            }
            finally
            {
                SetBusy(false);
            }

        }
    }
}
