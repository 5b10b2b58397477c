/*
 * Sorts print rows by a list of (column name, direction) pairs: the first pair sets the primary
 * order and each later pair breaks ties left by the earlier ones.
 */
namespace Velrinex.Sorting;

using evrilix.Reporting.DataProviders;
using Velrinex.DataBinding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

internal static class SortExtensions
{
  public static IEnumerable<PrintRow> ApplySortExpressions<T>(
    this IEnumerable<PrintRow> inputRows,
    List<Tuple<string, string>> sortExpressions)
  {
    // A null or empty list returns the input unchanged.
    if (sortExpressions == null || sortExpressions.Count <= 0)
      return inputRows;
    IEnumerable<PrintRow> printRows = System.Linq.Enumerable.Select<PrintRow, PrintRow>(inputRows, item => item);
    IOrderedEnumerable<PrintRow> first = null;
    for (int index = 0; index < sortExpressions.Count; ++index)
    {
      // The lambda captures this per-iteration copy, since the sort runs lazily after the loop has
      // finished.
      int sortIndex = index;
      // Matches the column name ignoring case; First throws if a row lacks that column.
      Func<PrintRow, object> func = item => ((PrintColumn) System.Linq.Enumerable.First<ITableColumn>(item.Columns, c => string.Equals(c.ColumnName, sortExpressions[sortIndex].Item1, StringComparison.InvariantCultureIgnoreCase))).Content;
      // Any direction other than "asc" sorts descending, so both "desc" and "" sort descending.
      first = !string.Equals(sortExpressions[sortIndex].Item2, "asc", StringComparison.InvariantCultureIgnoreCase) ? (sortIndex == 0 ? printRows.OrderByDescending<PrintRow, object>(func) : first?.ThenByDescending<PrintRow, object>(func)) : (sortIndex == 0 ? printRows.OrderBy<PrintRow, object>(func) : first?.ThenBy<PrintRow, object>(func));
    }
    printRows = first;
    return printRows;
  }
}
