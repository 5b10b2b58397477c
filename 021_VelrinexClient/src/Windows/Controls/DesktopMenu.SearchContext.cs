using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class DesktopMenu : UserControl, IDesktop
    {
        /// <summary>
        /// The GUIDs of the database objects the user may see, joined with ';'. FilterDataTable asks
        /// it with Contains: an object's GUID is found in it, and the empty GUID of the pass over all
        /// objects is always found.
        /// </summary>
        private string visibleDatabaseObjects =>
            string.Join(";", ServerDataCacheManager.GetCache(Connector).Tables.Where(table => table.AllowShow).Select(table => Connector.GetDatabaseObjectGUID(table.Name)));

        /// <summary>
        /// Shows the records a name search found, grouped by their database objects, the same way as
        /// the pass over all objects in FilterDatabaseObjects.
        /// </summary>
        private void AddDatasourceObjects(List<IObjectSearchRecord> records)
        {
            _ = FilterDataTable(string.Empty, records, SearchField.Text, false);
        }

        /// <summary>
        /// The state of one FilterDataTable pass: the database object whose records are shown (held in
        /// FilterText; empty for all objects), and the thread starts that load a found group's records
        /// into the menu.
        /// </summary>
        private sealed class SearchContext
        {
            public string FilterText { get; set; }

            public DesktopMenu Owner { get; set; }

            public Func<IObjectSearchRecord, bool> Predicate { get; set; }

            public ParameterizedThreadStart WorkerStart { get; set; }

            /// <summary>
            /// A record passes when no object is given or when it belongs to the given object.
            /// </summary>
            public bool MatchesFilter(IObjectSearchRecord record)
            {
                return string.IsNullOrEmpty(FilterText) || string.Equals(FilterText, record.DatabaseObject);
            }

            /// <summary>
            /// Loads the records of one found group (the SearchCriteria passed as the thread's
            /// argument); LoadSearchResultsAsync moves itself onto the dispatcher.
            /// </summary>
            public void StartSearch(object criteria)
            {
                _ = Owner.LoadSearchResultsAsync(criteria);
            }

            /// <summary>
            /// The last group of a pass, loaded the same way after the per-group searches.
            /// </summary>
            public void StartReload(object criteria)
            {
                _ = Owner.LoadSearchResultsAsync(criteria);
            }
        }
    }
}
