/*
 * Extension methods that walk a cFilter's comparisons and recurse into each comparison's nested
 * Filter, so sub-filters at any depth are covered. One lists the dashboard variables whose control
 * type is FilterText, and a boolean check is built on it. Another swaps variable references for
 * same-named instances from a supplied collection. A third removes unusable comparisons in place.
 */
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers
{
    public static class CFilterHelpers
    {
        public static bool HasFilterTextControlTypedVariable(this cFilter filter)
        {
            // Any stops at the first yielded variable, so the lazy iterator does not walk the rest
            // of the tree.
            return filter.GetFilterTextControlTypedVariables().Any();
        }

        /// <summary>
        /// Yields lazily, in this order for each comparison: the first value, then the second
        /// value, then the nested filter's matches. Duplicates are kept, so a variable referenced
        /// twice appears twice.
        /// </summary>
        public static IEnumerable<DashboardVariableModel> GetFilterTextControlTypedVariables(this cFilter filter)
        {
            foreach (cFilterComparison filterComparison in filter.Comparisons)
            {
                if (filterComparison.ComparisonValue is DashboardVariableModel)
                {
                    // A variable without a control type is skipped.
                    if (((DashboardVariableModel)filterComparison.ComparisonValue).ControlType?.Type == ControlType.FilterText)
                    {
                        yield return (DashboardVariableModel)filterComparison.ComparisonValue;
                    }
                }

                if (filterComparison.ComparisonValue2 is DashboardVariableModel)
                {
                    if (((DashboardVariableModel)filterComparison.ComparisonValue2).ControlType?.Type == ControlType.FilterText)
                    {
                        yield return (DashboardVariableModel)filterComparison.ComparisonValue2;
                    }
                }

                if (filterComparison.Filter != null)
                {
                    // Recursion makes variables at any nesting depth appear in the same flat
                    // sequence.
                    foreach (var av in filterComparison.Filter.GetFilterTextControlTypedVariables())
                    {
                        yield return av;
                    }
                }
            }
        }

        public static void ChangeDashboardVariableModels(this cFilter filter, IEnumerable<DashboardVariableModel> allVariables)
        {
            // A null collection leaves every reference unchanged, and no lookup is attempted.
            if (allVariables == null)
            {
                return;
            }

            foreach (cFilterComparison filterComparison in filter.Comparisons)
            {
                if (filterComparison.ComparisonValue is DashboardVariableModel)
                {
                    // Matching is by Name only. A name with no match sets the value to null, and a
                    // name shared by two variables makes SingleOrDefault throw
                    // InvalidOperationException.
                    filterComparison.ComparisonValue = allVariables.SingleOrDefault(av => av.Name == ((DashboardVariableModel)filterComparison.ComparisonValue).Name);
                }

                if (filterComparison.ComparisonValue2 is DashboardVariableModel)
                {
                    filterComparison.ComparisonValue2 = allVariables.SingleOrDefault(av => av.Name == ((DashboardVariableModel)filterComparison.ComparisonValue2).Name);
                }

                if (filterComparison.Filter != null)
                {
                    filterComparison.Filter.ChangeDashboardVariableModels(allVariables);
                }
            }
        }

        /// <summary>
        /// Prunes comparisons in place. The same customConditions is passed to every nested filter,
        /// and it is only checked on comparisons that pass the built-in rules.
        /// </summary>
        public static void Cleanup(this cFilter filter, System.Func<cFilterComparison, bool> customConditions = null)
        {
            filter.Comparisons.RemoveAll(c =>
            {
                if (c.Filter != null)
                {
                    // The nested filter is pruned first, so the Count check below sees its cleaned
                    // state. For example, an empty-valued comparison whose only nested comparison
                    // used a variable without a control type now sees a count of 0 and can itself
                    // be removed.
                    c.Filter.Cleanup(customConditions);
                }
                // A variable with no control type makes the whole comparison removable.
                if (c.ComparisonValue is DashboardVariableModel)
                {
                    if (((DashboardVariableModel)c.ComparisonValue).ControlType == null)
                    {
                        return true;
                    }
                }
                if (c.ComparisonValue2 is DashboardVariableModel)
                {
                    if (((DashboardVariableModel)c.ComparisonValue2).ControlType == null)
                    {
                        return true;
                    }
                }
                // An empty first value removes the comparison only when its nested filter is
                // absent or empty, it has no conjunction, and it is not an IsEmpty or IsNotEmpty
                // test, because those two tests need no value.
                if (string.IsNullOrEmpty(c.ComparisonValue?.ToString()))
                {
                    if (c.Filter == null || c.Filter.Comparisons.Count == 0)
                    {
                        if (c.Conjunction == eFieldConjunction.NONE
                            && c.Comparison != eFieldComparison.IsEmpty
                            && c.Comparison != eFieldComparison.IsNotEmpty)
                        {
                            return true;
                        }
                    }
                }
                if (customConditions != null)
                {
                    if (customConditions(c))
                    {
                        return true;
                    }
                }

                // Any comparison not caught by the rules above is kept.
                return false;
            });
        }
    }
}
