/*
 * Rebuilds a filter by replacing dashboard variable references in its comparisons with resolved
 * values, and collects a FilterVariableWrapper for the variables it meets along the way. Nested
 * filters, filters attached to variables and filters stored as settings are handled by recursive
 * calls, and their wrappers are merged into one list. GetComparisonValue supplies each variable's
 * value and wrapper. Comparisons whose field name starts with "$" are removed before the result is
 * returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        /// <summary>
        /// Item1 is the rebuilt filter and Item2 the collected wrappers; a null filter yields an
        /// empty filter and an empty list.
        /// </summary>
        public static async Task<Tuple<cFilter, List<FilterVariableWrapper>>> AppendFilter(
            cFilter filter,
            IEnumerable<DashboardVariableWithValueModel> variables,
            IEnumerable<DashboardVariableModel> allVariables,
            IServerConnector connector)
        {
            // Gathers wrappers from this level and from every recursive call; duplicates are not
            // removed.
            List<FilterVariableWrapper> generatedVariables = new List<FilterVariableWrapper>();
            var newFilter = new cFilter();

            // Only a list is used as given; any other sequence is materialised into a list, and a
            // null one becomes an empty list.
            IList<DashboardVariableModel> allVariablesList = allVariables as IList<DashboardVariableModel> ?? allVariables?.ToList() ?? new List<DashboardVariableModel>();

            if (filter != null)
            {
                foreach (var comparison in filter.Comparisons)
                {
                    var firstVariable = comparison.ComparisonValue as DashboardVariableModel;
                    var secondVariable = comparison.ComparisonValue2 as DashboardVariableModel;
                    // Calling ToList on a null sequence throws, so variables must be non-null
                    // whenever the filter has comparisons.
                    IList<DashboardVariableWithValueModel> variablesList = variables as IList<DashboardVariableWithValueModel> ?? variables.ToList();

                    // The recursion here only collects the wrappers of the variable's own filter;
                    // its rebuilt filter is discarded. SingleOrDefault throws if two variables
                    // share the Id.
                    if (firstVariable?.Filter != null)
                    {
                        var variable = allVariablesList.SingleOrDefault(x => x.Id == firstVariable.Id);
                        if (variable != null)
                        {
                            var internalResult = await AppendFilter(variable.Filter, variablesList, allVariablesList, connector);

                            generatedVariables.AddRange(internalResult.Item2);
                        }
                    }

                    // Same treatment as the first variable, applied to the second comparison
                    // value.
                    if (secondVariable?.Filter != null)
                    {
                        var variable = allVariablesList.SingleOrDefault(x => x.Id == secondVariable.Id);
                        if (variable != null)
                        {
                            var internalResult = await AppendFilter(variable.Filter, variablesList, allVariablesList, connector);

                            generatedVariables.AddRange(internalResult.Item2);
                        }
                    }

                    // A nested filter takes precedence over variable values: it is rebuilt
                    // recursively and added under the original conjunction.
                    if (comparison.Filter != null)
                    {
                        var subResult = await AppendFilter(comparison.Filter, variablesList, allVariablesList, connector);

                        newFilter.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, subResult.Item1));
                        generatedVariables.AddRange(subResult.Item2);
                    }
                    else if (firstVariable != null || secondVariable != null)
                    {
                        // A side that references no variable stays null in the rebuilt comparison.
                        object firstValue = null;
                        object secondValue = null;

                        if (firstVariable != null)
                        {
                            var valueResult = await GetComparisonValue(variablesList, allVariablesList, firstVariable, connector, comparison);
                            // A null result drops the whole comparison. If the first side resolved
                            // and the second returns null, the wrapper already added for the first
                            // side stays in the list.
                            if (valueResult == null)
                            {
                                continue;
                            }

                            generatedVariables.Add(valueResult.Item1);
                            firstValue = valueResult.Item2;
                        }

                        if (secondVariable != null)
                        {
                            var valueResult = await GetComparisonValue(variablesList, allVariablesList, secondVariable, connector, comparison);
                            if (valueResult == null)
                            {
                                continue;
                            }

                            generatedVariables.Add(valueResult.Item1);
                            secondValue = valueResult.Item2;
                        }

                        // Field name and comparison operator are kept, and the values become the
                        // resolved ones.
                        newFilter.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, comparison.Comparison, firstValue, secondValue)
                        {
                            Conjunction = comparison.Conjunction
                        });
                    }
                    else if (comparison is CSubfilterComparison)
                    {
                        // A subfilter comparison with a null Table is dropped without adding
                        // anything.
                        var subfilter = comparison as CSubfilterComparison;

                        if (subfilter.Table != null)
                        {
                            // The variable is recorded as negated when the comparison is Unequal
                            // or NotContains, whether or not a setting is found below.
                            generatedVariables.Add(new FilterVariableWrapper(subfilter.Table.Name, subfilter.Field, null, null,
                                comparison.Comparison == eFieldComparison.Unequal ||
                                comparison.Comparison == eFieldComparison.NotContains));

                            // The table name serves as the variable Id. Only a SettingObjectModel
                            // value leads to a stored subfilter; any other value means the
                            // comparison is dropped and only its wrapper remains.
                            var variableWithValue = variablesList.SingleOrDefault(x => x.Id == subfilter.Table.Name);
                            var setting = variableWithValue?.Value as SettingObjectModel;

                            if (setting != null)
                            {
                                // Looks up setting rows by type, setting Guid and variable Id,
                                // reading only the "Id" column.
                                var settingTable = new ServerConnectorDataTable(connector, "SETTING_TABLE", new cFieldNames() { "Id" });

                                var settingFilter = new cFilter();
                                settingFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "TYPE_COLUMN", eFieldComparison.Equal, "TYPE_VALUE"));
                                settingFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "SETTING_COLUMN", eFieldComparison.Equal, setting.Guid));
                                settingFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "VARIABLE_COLUMN", eFieldComparison.Equal, variableWithValue.Id));

                                await settingTable.Open(settingFilter);

                                // Only the first matching row is used; its "Id" column is parsed
                                // as a JSON FilterWrapper. With no rows, Rows[0] throws.
                                var filterWrapper = JsonConvert.DeserializeObject<FilterWrapper>(settingTable.Rows[0]["Id"].ToString());

                                // The stored filter is rebuilt with the same variables, so
                                // variables inside it are resolved too.
                                var subResult = await AppendFilter(filterWrapper.Filter, variablesList, allVariables, connector);

                                generatedVariables.AddRange(subResult.Item2);

                                // An empty rebuilt subfilter adds no comparison, but its wrappers
                                // have already been kept.
                                if (subResult.Item1 != null && subResult.Item1.Comparisons.Any())
                                {
                                    newFilter.Comparisons.Add(new CSubfilterComparison(comparison.Conjunction, subResult.Item1, subfilter.Table, subfilter.SubfilterField));
                                }
                            }
                        }
                    }
                    else
                    {
                        // A comparison without variables, nested filter or subfilter is copied
                        // with its conjunction, field, operator and value.
                        newFilter.Comparisons.Add(new cFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                    }
                }
            }

            // This runs at every recursion level. Only string field names count: "$region" is
            // removed, while "Region" and non-string field names are kept.
            newFilter.Comparisons.RemoveAll(x => x.FieldName != null && (x.FieldName as string)?.StartsWith("$") == true);

            return new Tuple<cFilter, List<FilterVariableWrapper>>(newFilter, generatedVariables);
        }

    }
}
