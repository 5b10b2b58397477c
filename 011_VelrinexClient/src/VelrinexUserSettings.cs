/*
 * Copies setting rows from the "Security" table for the user picked in ListBoxUsers into that
 * user's matching rows, creating any that are missing. One server query loads the source rows,
 * then each row is matched by a four-key lookup and either edited or added before its "credential"
 * value is written. The ChkDashboardOnly and ChkFilterOnly check boxes narrow the source rows and
 * switch between merging credentials and overwriting them. A "SetValuesForUser" server command
 * runs alongside the copy and is awaited only after every row is handled.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client
{
    public partial class VelrinexUserSettings : UserControl, IPluginObject
    {
        /// <summary>
        /// Переносит записи настроек выбранному пользователю
        /// </summary>
        async Task ButtonSetValuesForUser()
        {
            // Returns without doing anything when nothing is selected or the selection is not a
            // SelectedUserItem.
            SelectedUserItem item = ListBoxUsers?.SelectedItem as SelectedUserItem;
            if (item == null)
                return;

            IActiveUserInfo userInfo = Connector.GetActiveUserData();

            var table = new ServerConnectorDataTable(Connector, "Security");
            var f = new cFilter();
            f.Comparisons.Add(new cFilterComparison("UserObjectId", eFieldComparison.Equal, item.GUID));
            // Only an explicit true adds the Dashboard restriction; unchecked and indeterminate
            // (null) both load every class.
            bool? b = ChkDashboardOnly.IsChecked;
            if (b == true)
            {
                f.Comparisons.Add(new cFilterComparison("ObjectClassDefinition", eFieldComparison.Equal, "Dashboard"));
            }

            // The load and the server command are started without awaiting, so they run
            // concurrently; only the load is awaited before the rows are read.
            Task loadTask = table.Open(f, null);
            var fields = new cFields();
            fields["Refresh"].Value = true;
            Task<string> pendingTask = Connector.ExecuteAsync("SetValuesForUser", userInfo.GUID, fields);
            await loadTask;

            var loadedTable = new ServerConnectorDataTable(Connector, "Security");
            foreach (IDataRow currentRow in table.Rows)
            {
                // Rows whose owner, resolved from UserSecurityObjectId, differs from the active
                // user are skipped; when the active user id is null, every row passes.
                string ownerId = Connector.GetUserId(currentRow["UserSecurityObjectId"].ToString());
                string loadedValue = currentRow["ObjectClassDefinition"].ToString();
                string currentUserId = ActiveUserInfo.User.Id;
                if (currentUserId != null && ownerId != currentUserId)
                    continue;

                // One loadedTable instance is reopened for each row, so the four keys must
                // identify at most one target row.
                var targetFilter = new cFilter();
                targetFilter.Comparisons.Add(new cFilterComparison("UserSecurityObjectId", eFieldComparison.Equal, currentRow["UserSecurityObjectId"]));
                targetFilter.Comparisons.Add(new cFilterComparison("ObjectClassDefinition", eFieldComparison.Equal, currentRow["ObjectClassDefinition"]));
                targetFilter.Comparisons.Add(new cFilterComparison("UserObjectId", eFieldComparison.Equal, item.GUID));
                targetFilter.Comparisons.Add(new cFilterComparison("SettingKey", eFieldComparison.Equal, currentRow["SettingKey"]));
                await loadedTable.Open(targetFilter, null);

                // An existing match is edited in place; otherwise a new row is seeded with the
                // same keys and the selected user's GUID.
                if (loadedTable.RowCount > 0)
                {
                    await loadedTable.Edit();
                }
                else
                {
                    await loadedTable.AddNew();
                    loadedTable.Fields["UserSecurityObjectId"].Value = currentRow["UserSecurityObjectId"];
                    loadedTable.Fields["ObjectClassDefinition"].Value = currentRow["ObjectClassDefinition"];
                    loadedTable.Fields["SettingKey"].Value = currentRow["SettingKey"];
                    loadedTable.Fields["UserObjectId"].Value = item.GUID;
                }
                loadedTable.Fields["Description"].Value = currentRow["Description"];

                // The check box is read on every iteration, so toggling it mid-run changes how
                // later rows are written.
                bool? filterOnly = ChkFilterOnly.IsChecked;
                if (filterOnly == true)
                {
                    string sourceCredential = currentRow["credential"].ToString();
                    string targetCredential = loadedTable.Fields["credential"].ToString();
                    // An empty target credential receives the source JSON verbatim; otherwise the
                    // source "Credentials" part is merged into it.
                    if (targetCredential == string.Empty)
                    {
                        loadedTable.Fields["credential"].Value = sourceCredential;
                        await loadedTable.Update();
                    }
                    else
                    {
                        var jsonNow = new JsonElement(sourceCredential);
                        // A source without a "Credentials" property moves on to the next row
                        // without calling Update.
                        if (jsonNow.Content.GetProperty("Credentials") == null)
                            continue;
                        cFilter credentials = new Json().ToFilter(jsonNow.Content.GetProperty("Credentials").ToString());
                        var jsonLog = new JsonElement(targetCredential);
                        loadedTable.Fields["credential"].Value = MergeCredentials(jsonLog, credentials);
                        await loadedTable.Update();
                    }
                }
                else
                {
                    // For "Filter" rows, an empty value or one starting with "Default" is stored
                    // as null, e.g. "DefaultView" becomes null while "Custom" is copied.
                    if (loadedValue == "Filter")
                    {
                        string value = currentRow["credential"].ToString();
                        if (value != string.Empty)
                        {
                            loadedTable.Fields["credential"].Value = value.StartsWith("Default", StringComparison.Ordinal) ? null : currentRow["credential"];
                        }
                        else
                        {
                            loadedTable.Fields["credential"].Value = null;
                        }
                    }
                    else
                    {
                        loadedTable.Fields["credential"].Value = currentRow["credential"];
                    }

                    // Only this branch catches Update failures; they are logged and the loop goes
                    // on, whereas Update errors in the filter-only branch leave the method.
                    try
                    {
                        await loadedTable.Update();
                    }
                    catch (Exception ex)
                    {
                        this.LogException(ex, "Velrinex Security Edit.ItemSave");
                    }
                }
            }

            // Exceptions from the server command appear only here, after every row has been
            // written.
            await pendingTask;
        }
    }
}
