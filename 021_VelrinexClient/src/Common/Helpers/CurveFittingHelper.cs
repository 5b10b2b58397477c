using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Database;

namespace Velrinex.Client.Common.Helpers
{
    /// <summary>
    /// Puts the values of a dashboard's variables into a saved filter (DatabaseHelper.GetFinalFilterWithVariables).
    /// A saved filter holds a variable as a DashboardVariableModel in a comparison's value (see CFilterHelpers).
    /// </summary>
    public static class CurveFittingHelper
    {
        /// <summary>
        /// Builds a new filter from the original one in which every variable is replaced by its value: the value the
        /// dashboard holds for a variable of that name, else the variable's default value. Comparisons left without a
        /// value are dropped (CFilterHelpers.Cleanup). The original filter is not changed. Each variable met is listed
        /// once in UsedVariables. A null filter gives an empty filter.
        /// </summary>
        public static Task<FinalFilterWithVariablesModel> GetFinalFilterWithVariables(cFilter originalFilter,
            IEnumerable<DashboardVariableModel> allVariables, IEnumerable<DashboardVariableWithValueModel> dashboardVariables, IServerConnector connector)
        {
            List<UsedVariableModel> usedVariables = new List<UsedVariableModel>();
            List<DashboardVariableModel> allVariablesList = allVariables?.Where(x => x != null).ToList() ?? new List<DashboardVariableModel>();
            List<DashboardVariableWithValueModel> valuesList = dashboardVariables?.Where(x => x != null).ToList() ?? new List<DashboardVariableWithValueModel>();
            DashboardVariableToDefaultValueConverter defaultValueConverter = new DashboardVariableToDefaultValueConverter(connector);

            cFilter filter = new cFilter();
            if (originalFilter != null)
            {
                filter = ResolveFilter(originalFilter, allVariablesList, valuesList, defaultValueConverter, usedVariables);
            }

            return Task.FromResult(new FinalFilterWithVariablesModel { Filter = filter, UsedVariables = usedVariables });
        }

        private static cFilter ResolveFilter(cFilter filter, List<DashboardVariableModel> allVariables, List<DashboardVariableWithValueModel> values,
            DashboardVariableToDefaultValueConverter defaultValueConverter, List<UsedVariableModel> usedVariables)
        {
            cFilter result = new cFilter();
            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                if (comparison == null)
                {
                    continue;
                }

                if (comparison.Filter != null)
                {
                    // A nested filter is resolved the same way and kept with its conjunction.
                    result.Comparisons.Add(new cFilterComparison(comparison.Conjunction,
                        ResolveFilter(comparison.Filter, allVariables, values, defaultValueConverter, usedVariables)));
                    continue;
                }

                cFilterComparison resolved = new cFilterComparison(comparison.FieldName, comparison.Comparison,
                    ResolveValue(comparison.ComparisonValue, comparison.FieldName, allVariables, values, defaultValueConverter, usedVariables),
                    ResolveValue(comparison.ComparisonValue2, comparison.FieldName, allVariables, values, defaultValueConverter, usedVariables));
                resolved.Conjunction = comparison.Conjunction;
                result.Comparisons.Add(resolved);
            }

            result.Cleanup();
            return result;
        }

        private static object ResolveValue(object comparisonValue, string fieldName, List<DashboardVariableModel> allVariables,
            List<DashboardVariableWithValueModel> values, DashboardVariableToDefaultValueConverter defaultValueConverter,
            List<UsedVariableModel> usedVariables)
        {
            DashboardVariableModel variable = comparisonValue as DashboardVariableModel;
            if (variable == null)
            {
                return comparisonValue;
            }

            // The variable is matched by name, as CFilterHelpers.ChangeDashboardVariableModels does.
            DashboardVariableModel definition = allVariables.FirstOrDefault(x => x.Name == variable.Name) ?? variable;
            if (!usedVariables.Any(x => x.VariableName == definition.Name))
            {
                usedVariables.Add(new UsedVariableModel
                {
                    VariableName = definition.Name,
                    FieldName = fieldName,
                    SelectedObject = definition.SelectedDatabaseObject?.Name,
                    DisplayField = definition.DefaultDisplayField
                });
            }

            DashboardVariableWithValueModel withValue = values.FirstOrDefault(x => x.Name == definition.Name);
            if (withValue?.Value != null)
            {
                return withValue.Value;
            }

            return defaultValueConverter.Convert(definition.DefaultValue, typeof(object), null, CultureInfo.CurrentCulture);
        }
    }
}
