/*
 * Splits search records into runs by database object and passes each run's criteria to result
 * loading. In immediate mode that loading is awaited in place; otherwise it runs on a new thread.
 * It then removes one object's records from the shared list. A SearchContext carries the filter
 * predicate and the thread entry points used along the way. Clicks on the desktop menu go first to
 * an installed double-click handler; otherwise a valid object's detail view opens, unless the
 * control is read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velrinex.Database;
using System.Threading;
using System.Threading.Tasks;
using Velrinex.Forms;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using System.Windows.Documents;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Types;
using Velrinex.Client.Common.Json;
using System.Runtime.InteropServices;
using Velrinex.Client.Windows.Controls.Helpers;
using SearchResults;

namespace Velrinex.Client.Windows.Controls
{
    public partial class DesktopMenu : UserControl, IDesktop
    {
        /// <summary>
        /// Records of one database object count as one group only while they are adjacent. A group
        /// is sent when a record with a different object appears, and the last group is sent after
        /// the loop.
        /// </summary>
        private async Task FilterDataTable(string databaseObjectGuid, List<IObjectSearchRecord> recordGuids, string filtertext, bool showImmediate)
        {
            SearchContext context = new SearchContext();
            context.FilterText = databaseObjectGuid;
            context.Owner = this;

            // Nothing is searched or removed when the target object is not currently visible.
            if (!this.visibleDatabaseObjects.Contains(context.FilterText))
            {
                return;
            }

            List<IObjectSearchRecord> matches = new List<IObjectSearchRecord>();
            string currentGuid = string.Empty;

            // The predicate, and below it the thread entry, are cached on the context with ??= so
            // each delegate is created once per call.
            foreach (IObjectSearchRecord record in recordGuids.Where(context.Predicate ??= context.MatchesFilter))
            {
                if (currentGuid != record.DatabaseObject)
                {
                    // Hier ist der Anfang einer Gruppe
                    if (currentGuid.Length > 0 && this.visibleDatabaseObjects.Contains(currentGuid))
                    {
                        // The empty check skips the first record, since no earlier group exists
                        // yet; for objects A,A,B this sends A when B arrives.
                        SearchCriteria criteria = new SearchCriteria()
                        {
                            FilterText = filtertext,
                            DatabaseObjectGUID = currentGuid,
                            Results = recordGuids
                        };

                        // In immediate mode each group is loaded and awaited in order; otherwise
                        // each group gets its own thread, which this method does not wait for.
                        if (showImmediate)
                        {
                            await this.LoadSearchResultsAsync(criteria);
                        }
                        else
                        {
                            Thread thread = new Thread(context.WorkerStart ??= context.StartSearch);
                            thread.Priority = ThreadPriority.Normal;
                            thread.Start(criteria);
                        }
                    }
                    currentGuid = record.DatabaseObject;
                }

                // matches is never cleared, so it holds every filtered record across all groups,
                // not only the last group's.
                if (showImmediate)
                {
                    matches.Add(record);
                }
            }

            if (context.FilterText.Length > 0)
            {
                // Walking backwards keeps the indices of unvisited entries valid while RemoveAt
                // shifts later items down.
                for (int index = recordGuids.Count - 1; index >= 0; index--)
                {
                    IObjectSearchRecord record = recordGuids[index];
                    if (string.Equals(context.FilterText, record.DatabaseObject))
                    {
                        recordGuids.RemoveAt(index);
                    }
                }
            }

            // Sends the last group, which no later record could trigger inside the loop;
            // currentGuid stays empty when no record passed the predicate.
            if (currentGuid.Length > 0)
            {
                SearchCriteria criteria = new SearchCriteria()
                {
                    FilterText = filtertext,
                    DatabaseObjectGUID = currentGuid,
                    Results = showImmediate ? matches : recordGuids
                };

                if (showImmediate)
                {
                    await this.LoadSearchResultsAsync(criteria);
                }
                else
                {
                    // The last group reloads through StartReload at below-normal priority, while
                    // earlier groups search at normal priority.
                    Thread thread = new Thread(new ParameterizedThreadStart(context.StartReload));
                    thread.Priority = ThreadPriority.BelowNormal;
                    thread.Start(criteria);
                }
            }
        }

        private async void OnDesktopMenuClick(object sender, DesktopMenuClickEventArgs e)
        {
            // An installed double-click handler takes over the click entirely, even when the
            // control is read-only.
            if (this.doubleClickHandler != null)
            {
                this.doubleClickHandler(sender, e);
                return;
            }

            if (this.IsReadOnly)
            {
                return;
            }

            // Only a valid VelrinexObject is opened. Any other result type, or null, is ignored.
            var velrinexObject = e.Tag as VelrinexObject;
            if (velrinexObject != null && velrinexObject.IsValid)
            {
                // The handler is async void, so whoever raised the event does not wait for the
                // detail view to open.
                await this.Desktop.ShowDetailAsync(velrinexObject);
            }
        }
    }
}
