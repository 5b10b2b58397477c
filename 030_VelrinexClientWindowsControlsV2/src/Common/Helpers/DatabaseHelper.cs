/*
 * Collects the field names that a filter compares against, recursing into nested filters, and
 * returns each name once.
 */
using System.Collections.Generic;
using System.Linq;
using Velrinex.Database;

namespace Velrinex.Client.Windows.ControlsV2.Common.Helpers;

public static class DatabaseHelper {
    public static IEnumerable<string> GetFieldNamesFromFilter(cFilter? filter) {
        var result = new List<string>();
        if (filter == null || filter.Comparisons.Count == 0) return result;
        // A comparison that has a nested filter contributes only that filter's names, so its own
        // FieldName is skipped.
        foreach (var comparison in filter.Comparisons)
            if (comparison.Filter != null)
                result.AddRange(GetFieldNamesFromFilter(comparison.Filter));
            else if (!string.IsNullOrEmpty(comparison.FieldName)) result.Add(comparison.FieldName);
        // Distinct removes names repeated across nesting levels.
        return result.Distinct();
    }
}
