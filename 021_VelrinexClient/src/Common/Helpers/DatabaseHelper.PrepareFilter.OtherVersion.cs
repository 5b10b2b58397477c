/*
 * Prepares filters for a database query. PrepareFilterAsync walks a filter's comparisons,
 * recursing into nested filters, and sets each comparison's variable type from the looked-up type
 * of its field, falling back to "variable". ProcessVariablesAsync resolves a comparison's first
 * and optional second value against dashboard variables and appends a variable comparison to a
 * shared output filter. Both use the same server connector and return their results by changing
 * the filter objects passed in.
 */
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Helpers
{
    /// <summary>
    /// Provides asynchronous access to helpful info from database.
    /// </summary>
    public abstract partial class DatabaseHelper
    {
        #region private methods

        /// <summary>
        /// Resolves the variable types of the filter's comparisons, nested filters included.
        /// </summary>
        /// <param name="connector">Used server connector</param>
        /// <param name="filter">Original filter</param>
        /// <param name="objectName">Query name</param>
        /// <returns>The same filter with resolved variable types</returns>
        private static async Task<cFilter> PrepareFilterAsync(IServerConnector connector, cFilter filter, string objectName)
        {
            // A null or empty filter is returned as is, with no lookups made.
            if (filter is null || filter.Comparisons.Count <= 0)
            {
                return filter;
            }

            for (var index = 0; index < filter.Comparisons.Count; index++)
            {
                var comparison = filter.Comparisons.ElementAt(index);

                if (comparison.Filter is not null)
                {
                    // The nested filter is prepared with the same query name and replaces the
                    // comparison's filter; a comparison holding a nested filter gets no type
                    // lookup of its own.
                    comparison.Filter = await PrepareFilterAsync(connector, comparison.Filter, objectName);
                    continue;
                }

                // A lookup is made only when the field name is not empty and does not end with '.';
                // an empty or dot-ending field name keeps its current variable type.
                if (string.Equals(comparison.FieldName.Split('.', StringSplitOptions.None).Last(), ""))
                {
                    continue;
                }

                // Two chained lookups: the field's property type within the query, then the filter
                // types allowed for that property type.
                var propertyType = await NoSqlDatabaseHelper.GetDmObjectLineAsync(connector, comparison.FieldName, objectName);
                var filterTypes = await DataBaseTypeFilterHelper.GetFilterTypesAsync(connector, propertyType);

                // Takes the name of the first type that IsTypeVariable accepts; if none match, the
                // type becomes "variable".
                filter.Comparisons.ElementAt(index).VariableType = filterTypes
                    .Where(item => item.IsTypeVariable())
                    .Select(item => item.Name)
                    .FirstOr("variable");
            }

            return filter;
        }

        /// <summary>
        /// The used variable names and the output filter are passed on to each value lookup as well
        /// as being appended to here.
        /// </summary>
        private static async Task ProcessVariablesAsync(cFilterComparison comparison, IEnumerable<DashboardVariableModel> dashboardVariableModels, IServerConnector connector, ICollection<UsedVariableModel> usedVariableNames, cFilter filterTmp)
        {
            // A null result for the first value stops here, so the comparison is not added to the
            // output filter and the second value is never looked up.
            DashboardVariableWithValueModel val = await GetDashboardVariableWithValueModelAsync(comparison, comparison.ComparisonValue, dashboardVariableModels, connector, usedVariableNames, filterTmp);

            if (val is null)
            {
                return;
            }

            DashboardVariableWithValueModel secondVariable = null;
            if (comparison.ComparisonValue2 is not null)
            {
                secondVariable = await GetDashboardVariableWithValueModelAsync(comparison, comparison.ComparisonValue2, dashboardVariableModels, connector, usedVariableNames, filterTmp);
            }

            // Keeps the conjunction, field name and operator of the source comparison; it is added
            // at the end, so output order follows call order.
            var filterElement = new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, val);
            filterElement.SecondVariable = secondVariable;
            filterTmp.Comparisons.Add(filterElement);
        }
        #endregion
    }
}
