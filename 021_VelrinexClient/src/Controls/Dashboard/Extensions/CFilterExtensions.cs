/*
 * Saves a dashboard filter under a name the user types. It looks for a matching default-filter row
 * for the block in SCDashboardBlockFilters, then inserts a new row or, after a Yes/No
 * confirmation, overwrites the stored JSON. Afterwards it stores the filter in the connector's
 * cache under the block and name.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class CFilterExtensions
    {
        /// <summary>
        /// The returned guid value is the trimmed name the user entered, not a generated
        /// identifier. The method returns (false, null) when the dialog is cancelled or the name is
        /// blank.
        /// </summary>
        public static async Task<(bool success, string guid)> WriteToDatabase(this cFilter filter, IServerConnector connector, string databaseObjectGuid, string preValue = "")
        {
            string guid = null;

            var wrapper = new FilterWrapper();
            wrapper.Filter = filter;

            var input = new WindowTextInput("Einen Namen für den Filter", "Bitte Namen eingeben:", preValue, System.Windows.Visibility.Collapsed, null, false);
            input.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            input.ShowDialog();
            // A null DialogResult counts as a cancel, the same as false.
            if (!input.DialogResult.HasValue || !input.DialogResult.Value)
                return (false, null);

            BusyIndicator.IsBusy = true;
            // The check runs on the trimmed text, so an input of "   " has length 0 and aborts.
            if (input.InputText.Trim().Length <= 0)
                return (false, null);
            guid = input.InputText.Trim();

            var tbl = new ServerConnectorDataTable(connector, "SCDashboardBlockFilters");
            // All three comparisons must match, joined by AND: the block, the default flag "1" and
            // the name. Any row found means a filter with this name already exists for the block.
            var f = new cFilter();
            f.Comparisons.Add(new cFilterComparison
            (
                "BlockName",
                eFieldComparison.Equal,
                databaseObjectGuid
            ));
            f.Comparisons.Add(new cFilterComparison
            (
                eFieldConjunction.AND,
                "BlockFilterDisplayPanelDefaultFilter",
                eFieldComparison.Equal,
                "1"
            ));
            f.Comparisons.Add(new cFilterComparison
            (
                eFieldConjunction.AND,
                "SmartClientDashboardBlockFilterName",
                eFieldComparison.Equal,
                guid
            ));

            // Open must complete before Rows.Count is read.
            await tbl.Open(f);
            if (tbl.Rows.Count == 0)
            {
                var fields = new cFields();
                fields["BlockName"].Value = databaseObjectGuid;
                // The Guid column receives the block identifier, the same value as BlockName.
                fields["SmartClientDashboardBlockFilterGuid"].Value = databaseObjectGuid;
                fields["SmartClientDashboardBlockFilterName"].Value = guid;
                fields["BlockFilterDisplayPanelDefaultFilter"].Value = "1";

                // The wrapper is serialized rather than the bare filter, so the stored JSON keeps
                // the filter under property "F".
                string json = JsonConvert.SerializeObject(wrapper, new CFilterToJsonConverter());
                fields["BlockFilterData"].Value = json;

                await connector.InsertRecord("SCDashboardBlockFilters", fields);
            }
            else
            {
                if (VelrinexMessageBox.Show(string.Format("Der Filter '{0}' existiert bereits. Sollen die Einstellungen dieses Filters überschrieben werden?", guid), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, null, true) == System.Windows.MessageBoxResult.Yes)
                {
                    // Edit must come before SetFieldValue and Update, which change the row found
                    // by the lookup.
                    await tbl.Edit();
                    string json = JsonConvert.SerializeObject(wrapper, new CFilterToJsonConverter());
                    await tbl.SetFieldValue("BlockFilterData", json);
                    await tbl.Update();
                }
            }

            // The cache key is the group "SCDashboardBlockFilters", then the block identifier,
            // then the filter name.
            ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup<string, string, cFilter>("SCDashboardBlockFilters", databaseObjectGuid, guid, filter);

            return (true, guid);
        }
    }
}
