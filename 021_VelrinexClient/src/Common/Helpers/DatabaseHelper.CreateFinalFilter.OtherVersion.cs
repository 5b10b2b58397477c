/*
 * Flattens a dashboard filter into a new cFilter in which dashboard variables are resolved, and
 * reports every variable that was used along the way. Each input comparison becomes a nested
 * comparison (from a subfilter), a comparison resolved from a variable with or without a supplied
 * value, a subfilter-variable comparison, or a plain copy. Nested filters and variable subfilters
 * go through CreateFinalFilterFromSubfilter, and the used variables from every branch are gathered
 * into one list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Database;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        #region Methods

        public async static Task<FinalFilterWithVariablesModel?> CreateFinalFilterWithVariables(
            IEnumerable<DashboardVariableWithValueModel>? dashboardVariables,
            IEnumerable<DashboardVariableModel> allVariables,
            IServerConnector connector,
            cFilter? filter)
        {
            // usedVariables and filters are shared by every branch and helper below, which append
            // to them as the comparisons are walked in their original order.
            List<UsedVariableModel> usedVariables = new List<UsedVariableModel>();
            cFilter? filters = new cFilter();
            IEnumerable<DashboardVariableWithValueModel> variablesWithValue = dashboardVariables is IList<DashboardVariableWithValueModel> dashboardList ? dashboardList : dashboardVariables?.ToList() ?? new List<DashboardVariableWithValueModel>();
            List<DashboardVariableWithValueModel> variablesWithValueList = variablesWithValue.ToList();
            List<DashboardVariableModel> allVariablesList = allVariables?.ToList() ?? new List<DashboardVariableModel>();

            // A missing input filter gives an empty, non-null filter, whereas an input whose
            // comparisons all vanish gives a null Filter further down.
            if (filter == null)
            {
                return new FinalFilterWithVariablesModel { Filter = filters, UsedVariables = usedVariables };
            }

            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                DashboardVariableModel? variable = comparison.ComparisonValue as DashboardVariableModel;
                if (variable?.Filter != null)
                {
                    // SingleOrDefault throws if two definitions share an InternalName; when none
                    // matches, the variable's own subfilter is not analysed.
                    DashboardVariableModel? variableDefinition = allVariablesList.SingleOrDefault(x => x.InternalName == variable.InternalName);
                    if (variableDefinition != null)
                    {
                        // Only the used variables of this subfilter are kept; its resulting filter
                        // is discarded, so the variable's dependencies are recorded without adding
                        // conditions here.
                        FinalFilterWithVariablesModel variableResult = await CreateFinalFilterFromSubfilter(variableDefinition.Subfilter, allVariablesList, variablesWithValueList, connector);
                        usedVariables.AddRange(variableResult.UsedVariables);
                    }
                }

                if (comparison.Filter != null)
                {
                    FinalFilterWithVariablesModel subfilterResult = await CreateFinalFilterFromSubfilter(comparison.Filter, allVariablesList, variablesWithValueList, connector);
                    // A nested subfilter takes precedence over a variable value on the same
                    // condition and is wrapped as a single nested comparison with the same conjunction.
                    filters.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, subfilterResult.Filter));
                    usedVariables.AddRange(subfilterResult.UsedVariables);
                }
                else if (variable != null)
                {
                    DashboardVariableWithValueModel? wantedVariable = null;
                    DashboardVariableWithValueModel? valueVariable = null;
                    // The lookups run only when values were supplied, so a null or empty
                    // dashboardVariables always takes the path without a value.
                    if (dashboardVariables != null && variablesWithValue.Any())
                    {
                        // wantedVariable is the supplied entry for the variable this condition
                        // compares against; valueVariable is the entry whose variable's internal
                        // name equals the condition's field name.
                        wantedVariable = variablesWithValueList.Where(x => x.Variable == comparison.ComparisonValue).FirstOr(null);
                        valueVariable = variablesWithValueList.Where(x => x.Variable.InternalName == comparison.FieldName).FirstOr(null);
                    }

                    if (wantedVariable != null)
                    {
                        await AddComparisonWithVariableValue(connector, comparison, usedVariables, wantedVariable, valueVariable, filters);
                    }
                    else
                    {
                        await AddComparisonWithoutVariableValue(connector, allVariablesList, comparison, usedVariables, filters);
                    }
                }
                else
                {
                    // A comparison that holds no variable value may still be a subfilter
                    // comparison carrying its own variable.
                    CSubfilterComparison? subFilterForVariables = comparison as CSubfilterComparison;
                    if (subFilterForVariables?.Variable != null)
                    {
                        AddSubfilterComparison(usedVariables, subFilterForVariables, variablesWithValueList, filters, comparison);
                    }
                    else
                    {
                        // A comparison without variables is copied unchanged into the new filter.
                        filters.Comparisons.Add(new cFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                    }
                }
            }

            // Null entries are dropped before counting, so a filter left only with nulls also
            // becomes null.
            filters.Comparisons.RemoveAll(filterComparison => filterComparison == null);
            if (filters.Comparisons.Count == 0)
            {
                filters = null;
            }
            return new FinalFilterWithVariablesModel { Filter = filters, UsedVariables = usedVariables };
        }

        #endregion Methods
    }
}
