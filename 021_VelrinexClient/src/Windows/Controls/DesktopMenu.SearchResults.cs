/*
 * Turns one database object's search hits into a group on the desktop menu. LoadSearchResultsAsync
 * moves itself onto the UI dispatcher when needed and looks up the object's group and item names.
 * It then builds an OR filter over at most four matching record keys and opens a server table
 * capped at four rows. It adds one item per record that has a returned row, and appends a "more
 * results" label when four keys were collected.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer;
using SearchResults;
using DesktopLabels;


namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, Velrinex.Forms.IDesktop
    {
        /// <summary>
        /// xParams must be a SearchCriteria, since the direct cast throws on any other type; an
        /// empty result list ends the call at once.
        /// </summary>
        private async Task LoadSearchResultsAsync(object xParams)
        {
            SearchCriteria criteria = (SearchCriteria)xParams;
            if (criteria.Results.Count <= 0)
                return;

            // Off the UI thread, the same criteria are posted at background priority and this call
            // returns; the queued run repeats every check on the dispatcher thread.
            if (!Dispatcher.CheckAccess())
            {
                await Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParamsCallbackHandler(x => LoadSearchResultsAsync(x)), criteria);
                Thread.Sleep(1);
                return;
            }

            string groupName = string.Empty;
            string tableCaption = string.Empty;
            string itemName = string.Empty;
            string itemCaption = string.Empty;
            string objectPath = string.Empty;
            DesktopGroup group = null;
            Connector.GetDatabaseObjectProperties(criteria.DatabaseObjectGUID, ref groupName, ref tableCaption, ref itemName, ref itemCaption, ref objectPath);
            // An empty group name from the property lookup leaves the menu untouched.
            if (groupName != string.Empty)
            {
                if (Connector.GetDatabaseObjectGUID(groupName) == string.Empty)
                    return;

                cFilter filter = new cFilter();
                int index = 0;
                // Only records of this database object count; index reaches 4 with the fourth key
                // added, and the check after the add then stops the loop, so the filter holds at
                // most four keys.
                foreach (ObjectSearchRecord record in criteria.Results.Cast<ObjectSearchRecord>())
                {
                    if (record.DatabaseObject == criteria.DatabaseObjectGUID)
                    {
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "ObjectKey", eFieldComparison.Equal, record.RecordGUID));
                        index++;
                    }
                    if (index > 3)
                        break;
                }

                ServerConnectorDataTable connectorTable = new ServerConnectorDataTable(Connector, groupName)
                {
                    MaxRecords = 4
                };
                await connectorTable.Open(filter, null);

                if (connectorTable.Rows.Count > 0)
                {
                    HasSearchResults = true;
                    SearchResultsPanel.Focus();
                    int count = 0;
                    foreach (ObjectSearchRecord record in criteria.Results.Cast<ObjectSearchRecord>().Where(r => r.DatabaseObject == criteria.DatabaseObjectGUID))
                    {
                        // Keys are compared as strings, and the break keeps at most one row per
                        // search record, in result order.
                        foreach (IDataRow row in connectorTable.Rows.Where(dr => Convert.ToString(dr["ObjectKey"]) == Convert.ToString(record.RecordGUID)))
                        {
                            // The group is created only for the first matched row, so no empty
                            // group appears when rows match no record.
                            if (count == 0)
                                group = CreateGroup(groupName, itemName);
                            VelrinexObject item = new VelrinexObject(groupName, groupName, itemName, true, Convert.ToString(row["ObjectKey"]));
                            group?.AddItem(connectorTable.Connector, item, connectorTable, row);
                            count++;
                            break;
                        }
                    }
                }

                // Reached whenever the key loop collected four keys; the label carries the filter
                // text and group name for opening the full result set.
                if (index > 3 && group != null)
                {
                    DesktopLabel label = new DesktopLabel(Properties.Resources.MoreSearchResults)
                    {
                        Filter = criteria.FilterText,
                        ObjectName = groupName,
                        Desktop = Desktop,
                        ToolTip = Properties.Resources.MoreSearchResultsToolTip
                    };
                    group.AddItem(Connector, label);
                }
            }
        }
    }
}
