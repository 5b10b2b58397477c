/*
 * Builds a report's final filter by reading the report's saved grid setting, then the dashboard
 * filter it names, and binding dashboard variables into that filter. BuildFilter reads the
 * settings row for Uid and takes FILTER_JSON and the variables element from its JSON. It pairs
 * each named variable with its dashboard definition, then loads the filter row and swaps its
 * comparison values for the current variable definitions. ProcessVariablesAndParametersAsync then
 * combines filter and variables, after which the connector parses the result and value-less
 * comparisons are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report
{
    public partial class ReportViewModel : ModelBase
    {
        #region Public Methods
        /// <summary>
        /// Returns an empty FinalFilterWithVariablesModel whenever the setting or a non-empty
        /// filter definition cannot be found.
        /// </summary>
        public async Task<FinalFilterWithVariablesModel> BuildFilter(IServerConnector connector)
        {
            SettingObjectModel? setting = null;
            // Without a Uid no lookup happens, setting stays null and the empty model is returned.
            if (!string.IsNullOrEmpty(Uid))
            {
                ServerConnectorDataTable dataTable =
                    new ServerConnectorDataTable(
                        connector,
                        ModelManager.MODEL_DASHBOARDS,
                        new cFieldNames { ModelManager.FIELD_NAME, ModelManager.FIELD_UID, ModelManager.FIELD_JSON }
                        );
                cFilter settingFilter = new cFilter();
                settingFilter.Comparisons.Add(new cFilterComparison(ModelManager.FIELD_ID, eFieldComparison.Equal, connector.getId(Report.Dashboard.ID)));
                settingFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, ModelManager.FIELD_GROUP, eFieldComparison.Equal, DashboardModel.GROUP_SETTINGS));
                settingFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, ModelManager.FIELD_UID, eFieldComparison.Equal, Uid));
                await dataTable.Open(settingFilter);
                // Only exactly one matching row yields a setting; zero rows or duplicate rows
                // leave it null.
                if (dataTable.Table.Rows.Count == 1)
                {
                    IDataRow row = dataTable.Table.Rows[0];
                    setting = new SettingObjectModel
                    {
                        Name = row[ModelManager.FIELD_NAME].ToString(),
                        Uid = row[ModelManager.FIELD_UID].ToString(),
                        Key = row[ModelManager.FIELD_UID].ToString(),
                        Json = row[ModelManager.FIELD_JSON].ToString(),
                        Type = SettingType.GRID,
                    };
                }
            }

            FinalFilterWithVariablesModel finalFilter = new FinalFilterWithVariablesModel();
            if (setting == null)
                return finalFilter;

            cFilter? filterDefinition = null;
            // JObject.Parse throws on malformed JSON and nothing here catches it.
            JObject json = JObject.Parse(setting.Json);
            dynamic? filterJson = null;
            if (json["FILTER_JSON"] != null)
                filterJson = json["FILTER_JSON"];

            dynamic? variablesJson = null;
            if (json[DashboardModel.ELEMENT_VARIABLES] != null)
                variablesJson = json[DashboardModel.ELEMENT_VARIABLES];

            List<DashboardVariableWithValueModel> variablesWithValue = new List<DashboardVariableWithValueModel>();
            var dashboard = Report.Dashboard;
            // Loaded even when no variables are stored, because the filter binding below needs the
            // full list too.
            IEnumerable<DashboardVariableModel> variables = await connector.GetAllVariables(connector.getId(Report.Dashboard.ID));

            if (variablesJson != null)
            {
                foreach (dynamic item in variablesJson)
                {
                    // Entries with no name are skipped rather than failing.
                    if (item[DashboardVariableModel.FIELD_NAME] == null)
                        continue;

                    string name = (string)item[DashboardVariableModel.FIELD_NAME];
                    // Single throws if no dashboard variable, or more than one, has this name.
                    DashboardVariableModel variable = variables.Single(v => v.Name == (string)item[DashboardVariableModel.FIELD_NAME]);
                    VariableWithValueParametersWrapper variableWithValue
                        = new VariableWithValueParametersWrapper()
                        {
                            FieldType = (eFieldType)(EnumerableWrapper<eFieldType>)variable.FieldType,
                            Name = name,
                            DashboardId = dashboard.ID,
                        };
                    // Stores whatever SetParameters returns for the wrapper holding this
                    // variable's name, field type and dashboard id.
                    variablesWithValue.Add(variable.SetParameters(variableWithValue));
                }
            }

            if (filterJson != null)
            {
                ServerConnectorDataTable dataTable =
                    new ServerConnectorDataTable(
                        connector,
                        ModelManager.MODEL_DASHBOARDS,
                        new cFieldNames { ModelManager.FIELD_JSON }
                        );
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(ModelManager.FIELD_ID, eFieldComparison.Equal, connector.getId(dashboard.ID)));
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, ModelManager.FIELD_GROUP, eFieldComparison.Equal, DashboardModel.GROUP_FILTERS));
                // The FILTER_JSON value serves as the uid of the filter row to load.
                filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, ModelManager.FIELD_UID, eFieldComparison.Equal, filterJson.ToString()));
                await dataTable.Open(filter);
                // If several rows match, only the first is deserialized.
                if (dataTable.Count > 0)
                {
                    FilterWrapper wrapper = JsonConvert.DeserializeObject<FilterWrapper>(dataTable.Rows[0][ModelManager.FIELD_JSON].ToString())!;
                    filterDefinition = wrapper.Filter;
                }
            }

            // Collected variables are discarded here when there is no filter or it has no
            // comparisons.
            if (filterDefinition == null || filterDefinition.Comparisons.Count <= 0)
                return finalFilter;

            // Materialized once so the repeated lookups below do not re-run the enumeration.
            IList<DashboardVariableModel> variableList = variables as IList<DashboardVariableModel> ?? variables.ToList();
            // ToList takes a snapshot because the loop reassigns ComparisonValue on the
            // comparisons it reads from.
            foreach (DashboardVariableModel filterVariable in filterDefinition.Comparisons.Select(c => c.ComparisonValue).OfType<DashboardVariableModel>().ToList())
            {
                // Variables saved with the filter are matched to current dashboard variables by
                // name; unmatched ones keep their stored value.
                DashboardVariableModel? variable = variableList.FirstOrDefault(v => v.Name == filterVariable.Name);
                if (variable != null)
                {
                    // Only the first comparison whose value equals this variable is updated per
                    // pass.
                    cFilterComparison? comparison = filterDefinition.Comparisons.FirstOrDefault(c => c.ComparisonValue == filterVariable);
                    filterDefinition.Comparisons[filterDefinition.Comparisons.IndexOf(comparison!)].ComparisonValue = variable;
                }
            }

            finalFilter = await ProcessVariablesAndParametersAsync(filterDefinition, variableList, variablesWithValue, connector);
            // Cloning means the parse and removal steps act on a copy, not on the filter instance
            // that ProcessVariablesAndParametersAsync returned.
            finalFilter.Filter = finalFilter.Filter.Clone();
            finalFilter.Filter = await connector.ParseFilter(finalFilter.Filter, dashboard.ID);
            // Comparisons that ended up without a value are removed, so they put no condition on
            // the final filter.
            finalFilter.Filter.Comparisons.RemoveAll(c => c.ComparisonValue == null);
            return finalFilter;
        }
        #endregion
    }
}
