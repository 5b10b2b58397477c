/*
 * Builds the main menu from the server: groups come from the PrIdent table, and entries come from
 * the connector's cached table rows that point at a group through UID_PrIdent and have IsCommon
 * and IsAdmin set to "1". LoadMainMenu first gathers those entries' UIDs so the connector can
 * optionally load their object fields, then walks the groups again to build groups holding the
 * entries the user may show. Filter and ContainsItem then query a loaded model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Common.MainMenu
{
    public class MainMenuModel : List<MainMenuGroup>
    {
        /// <summary>
        /// Returns a new model and leaves this one unchanged; groups whose filtered copy is empty
        /// are dropped, so a name matching nothing yields an empty model.
        /// </summary>
        public MainMenuModel Filter(string name)
        {
            MainMenuModel newModel = new MainMenuModel();
            newModel.AddRange(this.Select(x => x.CreateFiltered(name)).Where(x => !x.IsEmpty));
            return newModel;
        }

        public bool ContainsItem(MainMenuItem item)
        {
            return this.Any(x => x.Contains(item));
        }

        public static async Task<MainMenuModel> LoadMainMenu(IServerConnector connector, bool loadNewDatabaseObjectFields = false)
        {
            MainMenuModel model = new MainMenuModel();

            cFieldNames fieldNames = new cFieldNames();
            fieldNames.Add("UID_PrIdent");
            fieldNames.Add("UID");
            // Only the UID columns are requested, because the group rows serve just as keys into
            // the server data cache.
            ServerConnectorDataTable mainMenuDataTable = new ServerConnectorDataTable(connector, "PrIdent", fieldNames);
            cOrderBy orderBy = new cOrderBy();
            orderBy.OrderByFields.Add(new cOrderByField("Name", true));
            await mainMenuDataTable.Open(null, orderBy, null);

            ServerDataCache serverDataCache = ServerDataCacheManager.GetCache(connector);
            List<string> uids = new List<string>();
            // This first pass only collects entry UIDs for the optional field load below; no
            // groups are built here.
            foreach (DataLayer.IDataRow groupRow in mainMenuDataTable.Table.Rows)
            {
                uids.AddRange(serverDataCache.Tables
                    .Select(t => t.DataRow)
                    .Where(x => string.Equals(x["UID_PrIdent"].ToStringNullsafe(), groupRow["UID"].ToStringNullsafe()))
                    .Where(x => x["IsCommon"].ToStringNullsafe() == "1" && x["IsAdmin"].ToStringNullsafe() == "1")
                    .Where(x => groupRow["UID"].ToStringNullsafe().Length > 0)
                    .Select(x => x["UID"].ToStringNullsafe()));
            }

            // A failed field load is logged and swallowed, so the menu is still built from what
            // the cache already holds.
            try
            {
                if (loadNewDatabaseObjectFields && uids.Count > 0)
                {
                    await connector.SetDatabaseObjectFieldsAndChildsNotInList(uids);
                }
            }
            catch (Exception ex)
            {
                Log.Error(typeof(MainMenuModel), "LoadMainMenu", ex, "Loading the database object fields failed.");
            }

            Dictionary<string, MainMenuGroup> groups = new Dictionary<string, MainMenuGroup>();
            foreach (DataLayer.IDataRow groupRow in mainMenuDataTable.Table.Rows)
            {
                IEnumerable<DataLayer.IDataRow> allRows = serverDataCache.Tables
                    .Select(t => t.DataRow)
                    .Where(x => string.Equals(x["UID_PrIdent"].ToStringNullsafe(), groupRow["UID"].ToStringNullsafe())
                        && x["IsCommon"].ToStringNullsafe() == "1"
                        && x["IsAdmin"].ToStringNullsafe() == "1"
                        && groupRow["UID"].ToStringNullsafe().Length > 0);
                foreach (DataLayer.IDataRow row in allRows)
                {
                    string groupId = groupRow["UID"].ToStringNullsafe();
                    // A group is created on its first matching entry, so groups without cached
                    // entries never appear, while a group whose entries all lack Show permission
                    // stays in the menu empty. Its name comes from that first entry's Name and
                    // falls back to the group UID when blank.
                    if (!groups.ContainsKey(groupId))
                    {
                        string groupName = row["Name"].ToStringNullsafe();
                        MainMenuGroup menuGroup = new MainMenuGroup
                        {
                            UID = groupId,
                            Name = String.IsNullOrWhiteSpace(groupName) ? groupId : groupName
                        };
                        groups.Add(groupId, menuGroup);
                        model.Add(menuGroup);
                    }
                    if (connector.GetPermissions(row["UID"].ToStringNullsafe()).HasFlag(Permissions.Show))
                    {
                        groups[groupId].Add(new MainMenuItem(row["Name"].ToStringNullsafe(), row["UID"].ToStringNullsafe()));
                    }
                }
            }

            // Ordinal comparison orders by character code, so "Zeta" sorts before "alpha"; this
            // sort sets the final group order regardless of the order the server returned.
            model.Sort((x, y) => string.Compare(x.Name, y.Name, System.StringComparison.Ordinal));
            foreach (var g in model) 
            {
                g.Sort((x, y) => string.Compare(x.Caption, y.Caption, StringComparison.Ordinal));
            }
            return model;
        }
    }
}
