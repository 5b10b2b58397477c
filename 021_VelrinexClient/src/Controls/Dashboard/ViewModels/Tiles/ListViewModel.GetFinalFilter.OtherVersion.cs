/*
 * Builds the filter a list tile uses to load its data, together with the dashboard variables that
 * the tile's configuration gives values. It parses the tile's source-configuration JSON, pairs
 * each named value with a writable dashboard variable fetched from the server, and reads the
 * stored filter of the referenced list source. Variables inside that filter are swapped for the
 * dashboard's own definitions before GenerateFinalFilter combines filter, variables and values,
 * and the server then resolves the result. An empty model comes back when the source can't load or
 * no non-empty stored filter is found.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

public partial class ListViewModel : RefreshableTileViewModel
{
    private async Task<FinalFilterWithVariablesModel> GetFinalFilterAsync(IServerConnector connector)
    {
        var finalFilter = new FinalFilterWithVariablesModel();
        cFilter filter = null;

        // Returning the freshly created model here yields an empty result rather than null.
        if (!await CanLoadSourceAsync())
        {
            return finalFilter;
        }

        // JObject.Parse throws if SourceConfiguration is not valid JSON.
        var sourceJson = JObject.Parse(TileModel.SourceConfiguration);
        dynamic source = sourceJson;

        dynamic sourceObject = null;
        if (sourceJson["Source"] != null)
        {
            sourceObject = source.Source;
        }

        dynamic sourceVariables = null;
        if (sourceJson["Variables"] != null)
        {
            sourceVariables = source.Variables;
        }

        var variablesWithValues = new List<DashboardVariableWithValueModel>();
        var databaseObject = Dashboard.DatabaseObject;

        IEnumerable<DashboardVariableModel> variables = await connector.GetDashboardVariablesAsync(connector.GetDatabaseObjectGUID(Dashboard.DatabaseObject.ObjectID));

        if (sourceVariables != null)
        {
            foreach (var item in sourceVariables)
            {
                // Variables configured without a value are skipped and get no entry in
                // variablesWithValues.
                if (item.Value == null)
                {
                    continue;
                }

                var value = (string)item.Value;

                // SingleOrDefault throws if two dashboard variables share the same name.
                var variable = variables.SingleOrDefault(v => v.Name == (string)item.Name);

                if (variable != null && !variable.IsReadOnly)
                {
                    variablesWithValues.Add(variable.GetWithValue(new VariableWithValueParametersWrapper
                    {
                        DataType = (eFieldType)variable.DataType,
                        Value = value,
                        ObjectID = databaseObject.ObjectID
                    }));
                }
            }
        }

        if (sourceObject != null)
        {
            var dataTable = new ServerConnectorDataTable(connector, "list_dashboard_source_items_v", new cFieldNames { "filter" });

            var sourceFilter = new cFilter();
            // Rows must match this dashboard's object, the type "list" and the Guid named in the
            // configuration.
            sourceFilter.Comparisons.Add(new cFilterComparison("object_guid", eFieldComparison.Equal, connector.GetDatabaseObjectGUID(databaseObject.ObjectID)));
            sourceFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "type", eFieldComparison.Equal, "list"));
            sourceFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "guid", eFieldComparison.Equal, sourceObject.Guid));

            await dataTable.Open(sourceFilter);

            // Only the first matching row is used; with no match, filter stays null and the empty
            // model is returned.
            if (dataTable.RowCount > 0)
            {
                var filterWrapper = JsonConvert.DeserializeObject<FilterWrapper>(dataTable.Rows[0]["filter"].ToString());
                filter = filterWrapper.ToFilter();
            }
        }

        if (filter != null && filter.Comparisons.Count > 0)
        {
            // Reuses the sequence when it is already a list so it isn't enumerated again in the
            // loop.
            var variableList = variables as IList<DashboardVariableModel> ?? variables.ToList();

            foreach (var filterVariable in filter.Comparisons.Select(c => c.ComparisonValue).OfType<DashboardVariableModel>().ToList())
            {
                var matchingVariable = variableList.FirstOrDefault(v => v.Name == filterVariable.Name);

                if (matchingVariable != null)
                {
                    // Finds the comparison holding this exact variable instance by reference and
                    // points it at the dashboard's definition of the same name.
                    filter.Comparisons[filter.Comparisons.IndexOf(filter.Comparisons.FirstOrDefault(c => c.ComparisonValue == (object)filterVariable))].Value = matchingVariable;
                }
            }

            finalFilter = await GenerateFinalFilter(filter, variableList, variablesWithValues, connector);

            if (finalFilter.Filter != null)
            {
                // Later steps then act on a copy rather than on the filter GenerateFinalFilter
                // returned.
                finalFilter.Filter = finalFilter.Filter.Clone();
                finalFilter.Filter = await connector.ResolveFilterAsync(finalFilter.Filter, databaseObject.ObjectID);
                // Drops comparisons whose value is still null after the server resolved the
                // filter.
                finalFilter.Filter.Comparisons.RemoveAll(c => c.ComparisonValue == null);
            }
        }

        return finalFilter;
    }
}
