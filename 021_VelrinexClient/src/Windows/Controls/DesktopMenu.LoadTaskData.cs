/*
 * Refreshes the desktop task list by querying the server for the active user's entries and handing
 * the results to per-table callbacks. LoadDataAsync returns early if it ran within the last 20
 * seconds, if the connector is missing or offline, or if the task list is hidden. Otherwise it
 * builds a list of OpenDataSetMethod requests from the server data cache's tables and sends them
 * in a single ExecuteAsync call. Each request carries an AfterAction on a DataSetContext or
 * MenuSource that receives its rows. Two timestamps, lastRefresh and refreshLock, keep repeated
 * calls from starting overlapping refreshes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using Velrinex.Client.Common.Utils;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;

#pragma warning disable CS4014

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
        /// <summary>
        /// Gathers all queries first and awaits them as one batch, so the callbacks run from that
        /// single server round trip and not from separate calls.
        /// </summary>
        private async Task LoadDataAsync()
        {
            DateTime now = DateTime.Now;
            // lastRefresh is stamped before the offline and visibility checks, so an early return
            // for those reasons still blocks another attempt for 20 seconds; for example, a call
            // at 10:00:00 makes any call before 10:00:20 return at once.
            if (this.lastRefresh.AddSeconds(20) > now)
            {
                return;
            }
            this.lastRefresh = now;

            if (this.Connector == null || this.Connector.IsOffline)
            {
                return;
            }

            if (!this.IsTaskListVisible)
            {
                // Collapsing the organizer here hides stale entries while the list is switched
                // off, and no server request is made.
                this.organizer.Visibility = Visibility.Collapsed;
                return;
            }

            this.LogInfo(NameLookup.Get(211412), null, NameLookup.Get(211466));

            try
            {
                // A second guard: refreshLock is only set after a batch finishes, so a call within
                // half a second of the last completed refresh does nothing inside the try block,
                // though the start and end log entries are still written.
                if (this.refreshLock == null || DateTime.Now.AddSeconds(-0.5) > Convert.ToDateTime(this.refreshLock))
                {
                    if (this.organizer != null)
                    {
                        // SetupTaskList is dispatched through UIThread so grid setup happens on
                        // the UI thread before any AfterAction callback fills it.
                        UIThread.Invoke(new Action(this.SetupTaskList), false);

                        // Item names come from cache tables whose selected row passes RowIsValid;
                        // each name yields two queries below.
                        List<string> itemNames = Velrinex.Client.Common.ServerConnector.Cache.ServerDataCacheManager.GetCache(this.Connector).Tables
                            .Select(DataRowSelectors.Instance.SelectTableRow)
                            .Cast<IDataRow>()
                            .Where(DataRowSelectors.Instance.RowIsValid)
                            .Select(DataRowSelectors.Instance.GetRowName)
                            .ToList();

                        List<Velrinex.Client.Common.DataLayer.ServerClasses.IServerMethod> serverMethods = new List<Velrinex.Client.Common.DataLayer.ServerClasses.IServerMethod>();

                        foreach (string itemName in itemNames)
                        {
                            // One DataSetContext is shared by both queries for this item, so
                            // BuildItems and LoadRows write into the same context.
                            DataSetContext context = new DataSetContext();
                            context.Menu = this;
                            context.ItemName = itemName;

                            cFieldNames a = new cFieldNames();
                            a.Add(NameLookup.Get(17076));
                            a.Add(NameLookup.Get(211488));
                            a.Add(NameLookup.Get(211516));
                            a.Add(NameLookup.Get(211546));
                            a.Add(NameLookup.Get(211584));
                            a.Add(NameLookup.Get(210714));
                            a.Add(NameLookup.Get(210732));
                            a.Add(NameLookup.Get(210746));
                            cFilter F = new cFilter();
                            F.Comparisons.Add(new cFilterComparison(NameLookup.Get(211620), eFieldComparison.Equal, this.Connector.GetActiveUserData().GUID));
                            // The two date comparisons make a window: at 10:00 on a given day,
                            // rows must have the first date after 08:00 that day and the second
                            // date before midnight at the start of the day after tomorrow.
                            F.Comparisons.Add(new cFilterComparison(NameLookup.Get(210732), eFieldComparison.Greater, DateTime.Now.AddHours(-2)));
                            F.Comparisons.Add(new cFilterComparison(NameLookup.Get(210746), eFieldComparison.Less, DateTime.Today.AddDays(2)));
                            cOrderBy orderBy = new cOrderBy();
                            orderBy.OrderByFields.Add(new cOrderByField(NameLookup.Get(210732), true));
                            OpenDataSetMethod itemMethod = new OpenDataSetMethod(context.ItemName, this.Connector.SessionGUID, a, F, orderBy);
                            itemMethod.AfterAction = context.BuildItems;
                            serverMethods.Add(itemMethod);

                            a = new cFieldNames();
                            a.Add(NameLookup.Get(210678));
                            a.Add(NameLookup.Get(211638));
                            a.Add(NameLookup.Get(211660));
                            a.Add(NameLookup.Get(211684));
                            a.Add(NameLookup.Get(211716));
                            a.Add(NameLookup.Get(210756));
                            a.Add(NameLookup.Get(210798));
                            a.Add(NameLookup.Get(210836));
                            F = new cFilter();
                            F.Comparisons.Add(new cFilterComparison(NameLookup.Get(160706), eFieldComparison.Equal, this.Connector.GetActiveUserData().GUID));
                            F.Comparisons.Add(new cFilterComparison(NameLookup.Get(210798), eFieldComparison.Greater, DateTime.Now.AddHours(-2)));
                            F.Comparisons.Add(new cFilterComparison(NameLookup.Get(210836), eFieldComparison.Less, DateTime.Today.AddDays(2)));
                            orderBy = new cOrderBy();
                            orderBy.OrderByFields.Add(new cOrderByField(NameLookup.Get(210798), true));
                            // Unlike the first query, this one reads a fixed table name rather
                            // than the item's own, and is filtered on a different user field,
                            // while the date window is built the same way.
                            OpenDataSetMethod rowsMethod = new OpenDataSetMethod(NameLookup.Get(211746), this.Connector.SessionGUID, a, F, orderBy);
                            rowsMethod.AfterAction = context.LoadRows;
                            serverMethods.Add(rowsMethod);
                        }

                        // Captions are taken from the first row of each cache table and kept only
                        // when RowIsVisible; each caption becomes one MenuSource query.
                        List<string> captions = Velrinex.Client.Common.ServerConnector.Cache.ServerDataCacheManager.GetCache(this.Connector).Tables
                            .Select(DataRowSelectors.Instance.SelectFirstRow)
                            .Cast<IDataRow>()
                            .Where(DataRowSelectors.Instance.RowIsVisible)
                            .Select(DataRowSelectors.Instance.GetRowCaption)
                            .ToList();

                        if (captions.Count > 0)
                        {
                            foreach (string caption in captions)
                            {
                                MenuSource source = new MenuSource();
                                source.Owner = this;
                                source.Name = caption;

                                cFilter filter = new cFilter();
                                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(211620), eFieldComparison.Equal, this.Connector.GetActiveUserData().GUID));
                                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(211804), eFieldComparison.Less, 100));

                                cFilter dateFilter = new cFilter();
                                // One named source gets a wider date limit, now plus 14 days; all
                                // others stop at the start of today. In both cases rows with an
                                // empty date also match through the OR comparison.
                                if (source.Name == NameLookup.Get(210870))
                                {
                                    dateFilter.Comparisons.Add(new cFilterComparison(NameLookup.Get(153028), eFieldComparison.LessEqual, DateTime.Now.AddDays(14)));
                                    dateFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, NameLookup.Get(153028), eFieldComparison.IsEmpty, null));
                                }
                                else
                                {
                                    dateFilter.Comparisons.Add(new cFilterComparison(NameLookup.Get(153028), eFieldComparison.LessEqual, DateTime.Today));
                                    dateFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, NameLookup.Get(153028), eFieldComparison.IsEmpty, null));
                                }
                                // The date comparisons sit in their own nested filter joined with
                                // AND, so the OR only widens the date test and does not bypass the
                                // user and numeric conditions.
                                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, dateFilter));

                                cFieldNames fieldNames = new cFieldNames();
                                // The field list follows the same branch as the date filter; both
                                // lists share their first entry and their last three.
                                if (source.Name == NameLookup.Get(210870))
                                {
                                    fieldNames.Add(NameLookup.Get(17076));
                                    fieldNames.Add(NameLookup.Get(15060));
                                    fieldNames.Add(NameLookup.Get(77142));
                                    fieldNames.Add(NameLookup.Get(77248));
                                    fieldNames.Add(NameLookup.Get(204538));
                                    fieldNames.Add(NameLookup.Get(210714));
                                    fieldNames.Add(NameLookup.Get(61602));
                                    fieldNames.Add(NameLookup.Get(210994));
                                }
                                else
                                {
                                    fieldNames.Add(NameLookup.Get(17076));
                                    fieldNames.Add(NameLookup.Get(8528));
                                    fieldNames.Add(NameLookup.Get(210958));
                                    fieldNames.Add(NameLookup.Get(8562));
                                    fieldNames.Add(NameLookup.Get(8606));
                                    fieldNames.Add(NameLookup.Get(210714));
                                    fieldNames.Add(NameLookup.Get(61602));
                                    fieldNames.Add(NameLookup.Get(210994));
                                }

                                Hashtable parameters = new Hashtable();
                                parameters.Add(NameLookup.Get(154758), source.Name);
                                parameters.Add(NameLookup.Get(11404), filter);
                                // The plugin event receives the source name and the same filter
                                // instance later passed to the request, and it is awaited before
                                // the request is built, once per caption.
                                await this.Connector.DoPluginEvent(this, parameters, NameLookup.Get(211850));

                                cOrderBy orderBy = new cOrderBy();
                                orderBy.OrderByFields.Add(new cOrderByField(NameLookup.Get(210994), true));
                                OpenDataSetMethod sourceMethod = new OpenDataSetMethod(source.Name, this.Connector.SessionGUID, fieldNames, filter, orderBy);
                                // MaxRecords caps each source at ten rows, taken in the order set
                                // just above.
                                sourceMethod.MaxRecords = 10;
                                sourceMethod.AfterAction = source.LoadTableItems;
                                serverMethods.Add(sourceMethod);
                            }
                        }

                        // All item, row and source requests go out in one call; if none were built
                        // the array is empty.
                        await this.Connector.ExecuteAsync(serverMethods.ToArray());
                    }

                    // Reached only when the batch returns without an exception; a failure leaves
                    // refreshLock unchanged, so it does not hold back the next attempt, which the
                    // 20-second check still limits.
                    this.refreshLock = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so the end-of-refresh log entry below is
                // still written after a failure.
                this.LogError(ex, NameLookup.Get(211466));
            }

            this.LogInfo(NameLookup.Get(211902), null, NameLookup.Get(211466));
        }
    }
}
