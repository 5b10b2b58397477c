/*
 * Builds type filters for report lookups from a report type name. GetFilterForTypeName sorts the
 * name into report grid, pivot grid or other and dispatches on that. Grid kinds get a nested
 * filter that also matches related type names, while other names get a single equality test.
 * GetFilterForSelectionGrid is separate and matches the given name or the fixed selectiongrid
 * type.
 */
using System.Collections.Generic;
using Velrinex.Types;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector.Helpers
{
    public abstract class FilterHelpers
    {
        /// <summary>
        /// Report grid names carry a c_gr_ or s_gr_ prefix; a null type throws here.
        /// </summary>
        private static bool IsReportGridType(string type) => type.StartsWith("c_gr_") || type.StartsWith("s_gr_");

        /// <summary>
        /// Matches names that start with the literal text PIVOT_GRID_TYPE_PREFIX or that equal
        /// pivottable exactly.
        /// </summary>
        private static bool IsPivotGridType(string type) => type.StartsWith("PIVOT_GRID_TYPE_PREFIX") || type == "pivottable";

        public static cFilterComparison GetFilterForTypeName(string reportTypeName)
        {
            // The report grid test runs first, so a name that passes both tests gets the report
            // grid filter.
            if (IsReportGridType(reportTypeName))
            {
                return GetFilterForReportGrid(reportTypeName);
            }
            if (IsPivotGridType(reportTypeName))
            {
                return GetFilterForPivotGrid(reportTypeName);
            }
            return
                new cFilterComparison(eFieldConjunction.AND, "type", eFieldComparison.Equal, reportTypeName);
        }

        /// <summary>
        /// Matches both prefix forms of the name: for s_gr_sales the two comparisons test
        /// c_gr_sales and s_gr_sales. Replace changes every occurrence, not just the prefix.
        /// </summary>
        public static cFilterComparison GetFilterForReportGrid(string reportTypeName)
        {
            return new cFilterComparison(new cFilter
            {
                Comparisons = new List<cFilterComparison>
                {
                    new cFilterComparison(eFieldConjunction.OR, "type", eFieldComparison.Equal, reportTypeName.Replace("s_gr_", "c_gr_")),
                    new cFilterComparison(eFieldConjunction.OR, "type", eFieldComparison.Equal, reportTypeName.Replace("c_gr_", "s_gr_"))
                }
            });
        }

        /// <summary>
        /// Three comparisons: the fixed pivottable type, the name itself, and the name with each
        /// pgv replaced by pgt, so x_pgv_1 also yields x_pgt_1.
        /// </summary>
        public static cFilterComparison GetFilterForPivotGrid(string reportTypeName)
        {
            return new cFilterComparison(new cFilter
            {
                Comparisons = new List<cFilterComparison>
                {
                    new cFilterComparison(eFieldConjunction.AND, "type", eFieldComparison.Equal, "pivottable"),
                    new cFilterComparison(eFieldConjunction.OR, "type", eFieldComparison.Equal, reportTypeName),
                    new cFilterComparison(eFieldConjunction.OR, "type", eFieldComparison.Equal, reportTypeName.Replace("pgv", "pgt"))
                }
            });
        }

        /// <summary>
        /// Joins the given grid type and the shared selectiongrid type with OR.
        /// </summary>
        public static cFilterComparison GetFilterForSelectionGrid(string gridTypeName)
        {
            return new cFilterComparison(new cFilter
            {
                Comparisons = new List<cFilterComparison>
                {
                    new cFilterComparison(eFieldConjunction.OR, "type", eFieldComparison.Equal, gridTypeName),
                    new cFilterComparison(eFieldConjunction.OR, "type", eFieldComparison.Equal, "selectiongrid")
                }
            });
        }
    }
}
