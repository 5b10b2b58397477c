using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System.Linq.Expressions;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        /// <summary>
        /// Retrieves a collection of filter types associated with the specified database object.
        /// </summary>
        /// <remarks>This method asynchronously retrieves all fields for the given database object from
        /// the server. The retrieved fields are filtered and each remaining field is mapped to a corresponding
        /// filter type. If any filter types were found, the method prepends an empty filter type to the results.</remarks>
        /// <param name="connector">The server connector used to establish communication with the database server.</param>
        /// <param name="objectName">The name of the database object whose filter types are to be retrieved.</param>
        /// <returns>An enumerable collection of <see cref="FilterType"/> objects representing the available filter types for the
        /// specified database object. The collection may be empty if no filters are found.</returns>
        public static async Task<IEnumerable<FilterType>> GetFilterTypes(
            IServerConnector connector, string objectName)
        {
            // The returned map is keyed by field name, and each value carries the field's type and
            // binary flag.
            var fields = await connector.GetObjectFields(objectName);
            // Only string fields that are not binary become filter choices; every other field is
            // dropped.
            var list = fields.Where(t => t.Value.Type == cTypes.cTypeString)
                                .Where(t => !t.Value.IsBinary)
                                .Select(t => new FilterType
                                {
                                    FieldName = t.Key,
                                }).ToList();
            // The empty choice is added only when at least one field qualified, so an object with
            // no such fields yields an empty list.
            if (list.Count > 0)
            {
                // Index 0 puts the empty choice first, ahead of the field choices.
                list.Insert(0, new FilterType("", ""));
            }
            return list;
        }

        /// <summary>
        /// Extends the filter by resolving a default value for a dashboard variable that has none.
        /// </summary>
        /// <remarks>This method modifies the provided <paramref name="dashboardValue"/> in place. It only acts
        /// on variables without a control type and without a value. For models of type
        /// <see cref="SelectableDashboardVariableWithValueModel"/>, the query is first passed to the server
        /// together with the comparison.</remarks>
        /// <param name="dashboardValue">The dashboard variable model whose value will be updated with the default value.</param>
        /// <param name="connector">The server connector instance used to access backend services.</param>
        /// <param name="comparison">The filter comparison operator passed along with the query.</param>
        /// <returns>A task that represents the asynchronous operation of updating the dashboard variable.</returns>
        public static async Task ExtendFilter(
            DashboardVariableWithValueModel dashboardValue,
            IServerConnector connector,
            cFilterComparison comparison)
        {
            // only for variables without a control type and without a value
            if (dashboardValue.Model.Type == ControlType.None && dashboardValue.ValueObject == null)
            {
                // For selectable variables, the query is registered on the server together with
                // the comparison before the default value is converted.
                if (dashboardValue is SelectableDashboardVariableWithValueModel selectableValue)
                {
                    await connector.AddValueToQueryAsync(
                        selectableValue.Query, comparison.ToString(), null);
                }
                // The converted value is stored back on the same model, so the caller's instance
                // is changed in place.
                var var = new DashboardVariableToDefaultValueConverter(connector);
                dashboardValue.ValueObject = var.Convert(dashboardValue.Value, null, null, null);
            }
        }

        /// <summary>
        /// Converts a dashboard variable value to its contextified representation as a wrapper containing a model and an
        /// internal value.
        /// </summary>
        /// <remarks>This method resolves dependencies between variables by mapping their names to their
        /// values, enabling correct contextualization even when variables reference one another.</remarks>
        public static async Task<Tuple<FilterVariableWrapper, object>> ContextifyAndResolveFilterValue(
            DashboardVariableModel compValue,
            cFilterComparison comparison,
            IEnumerable<DashboardVariableWithValueModel> variables,
            IEnumerable<DashboardVariableModel> dashboardVariableModels,
            IServerConnector connector)
        {
            // convert the dependencies (value names) to the actual values
            var contextifier = new DashboardVariableToDefaultValueConverter(connector);

            // Each supplied variable is keyed by its "Name" option when present, otherwise by its
            // own name; two variables with the same key make ToDictionary throw.
            var resolvedVarDict = variables.Cast<DashboardVariableWithValueModel>().ToDictionary(
                t => t.Options?.TryGetValue("Name", out string name) == true ? name : t.Name
                );

            // Passes repeat until every model name is a key in the dictionary, so a variable can
            // be resolved in a later pass than the ones it depends on.
            var containsProcedure = true;
            // not sure if this may be necessary, but it isn't much of a problem
            while(containsProcedure)
            {
                // Records whether this pass added anything, so a pass with no progress can stop
                // the loop.
                var didSomething = false;

                foreach(var item in dashboardVariableModels)
                {
                    // Names that are already keys are skipped, so supplied variables win over
                    // defaults and no name is resolved twice.
                    if(resolvedVarDict.ContainsKey(item.Name))
                    {
                        continue;
                    }
                    // could not resolve yet, trying resolving the values until variable can be
                    // resolved in the dependencies.
                    var vars = resolvedVarDict.ToDictionary(k => k.Key, k => k.Value.ValueObject);
                    // Dependency names are matched against the dictionary keys, which may be
                    // option names rather than model names.
                    var dependencies = item.Dependencies.Select(t => t.Name).ToList();
                    var defVar = new DashboardVariableWithValueModel(
                                item.Name, connector, item.DefaultValue, item.IsUserInput);
                    // check if all dependencies are resolved yet
                    if (dependencies.All(t => vars.ContainsKey(t)))
                    {
                        // The value map is rebuilt for each item, so an item resolved earlier in
                        // the same pass is already visible here, and a chain ordered A, B, C
                        // resolves in one pass.
                        defVar.ValueObject = await contextifier.ResolveAsync(
                            item.DefaultValue, comparison, vars);
                    } else if(variables.Any(t => t.Name == item.Name))
                    {
                        // take already resolved variable instead, because this should be perfectly fine in this case
                        defVar = variables.First(t => t.Name == item.Name);
                    }
                    else
                    {
                        continue;
                    }
                    // The earlier ContainsKey check means this name is not yet a key.
                    resolvedVarDict.Add(item.Name, defVar);
                    // Any addition counts as progress for this pass.
                    didSomething = true;
                }

                // check if all variables are resolved
                containsProcedure = !dashboardVariableModels.All(t => resolvedVarDict.ContainsKey(t.Name));
                // break it down directly if nothing else has changed in this iteration
                if(!didSomething && containsProcedure)
                {
                    // Thrown when a pass changed nothing while some model names are still missing,
                    // so the loop cannot spin forever.
                    throw new InvalidOperationException("Not all Dependencies could be resolved.");
                }
            }

            // compValue.Name must be a key by now, otherwise the indexer throws
            // KeyNotFoundException.
            return new Tuple<FilterVariableWrapper, object>(
                compValue.Value, resolvedVarDict[compValue.Name].ValueObject);
        }
    }
}
