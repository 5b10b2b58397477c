using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.ControlsV2.Grid.Helpers
{
    /// <summary>
    /// Adds no members; the separate type lets search-text comparisons be told apart by type.
    /// </summary>
    public class SearchTextFilterComparison: cFilterComparison
    {
        /// <summary>
        /// A full-text search for the text over the records of the table; the table and connector
        /// are those of the grid that searches.
        /// </summary>
        public SearchTextFilterComparison(string searchText, string tableName, IServerConnector connector)
            : base(string.Empty, eFieldComparison.FullText, searchText)
        {
        }
    }
}
