using Velrinex.Database;

namespace Velrinex.Client.Windows.ControlsV2.Grid.Helpers
{
    /// <summary>
    /// Adds no members; the separate type lets search-text comparisons be told apart by type.
    /// </summary>
    public class SearchTextFilterComparison: cFilterComparison
    {
    }
}
