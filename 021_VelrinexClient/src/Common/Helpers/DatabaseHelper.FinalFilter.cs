using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        /// <summary>
        /// returns the filter derived from the original filter including the value(s) of the dashboards variables
        /// </summary>
        /// <param name="originalFilter"></param>
        /// <param name="allVariables"></param>
        /// <param name="dashboardVariables"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static async Task<FinalFilterWithVariablesModel> GetFinalFilterWithVariables(cFilter originalFilter,
            IEnumerable<DashboardVariableModel> allVariables, IEnumerable<DashboardVariableWithValueModel> dashboardVariables, IServerConnector connector)
        {
            // This only forwards the call, so the filter merged with the variable values comes
            // entirely from CurveFittingHelper.
            return await CurveFittingHelper.GetFinalFilterWithVariables(originalFilter, allVariables, dashboardVariables, connector);
        }
    

        /// <summary>
        /// The query parameters of the variables an SQL text names (as @Name): a tile variable's
        /// value (its default when it holds none), else the value the dashboard gives the
        /// variable, else the variable's default value. A name no variable holds gets no
        /// parameter. The text is passed by ref for the callers that run the text it leaves; it is
        /// not changed here.
        /// </summary>
        public static DynamicQueryParameters GetSqlVariables(IServerConnector connector, ref string sqlText, IEnumerable<DashboardVariableModel>? allVariables,
            IEnumerable<DashboardVariableWithValueModel>? dashboardVariables, IEnumerable<VariableModel>? tileVariables)
        {
            var parameters = new DynamicQueryParameters();
            var converter = new DashboardVariableToDefaultValueConverter(connector);
            foreach (var name in GetSqlVariableNames(sqlText))
            {
                var tileVariable = tileVariables?.FirstOrDefault(v => v.Name == name);
                if (tileVariable != null)
                {
                    parameters.Add(new DynamicQueryParameter { Name = name, Value = tileVariable.Value ?? tileVariable.DefaultValue });
                    continue;
                }

                var dashboardVariable = dashboardVariables?.FirstOrDefault(v => v.Name == name && v.Value != null);
                if (dashboardVariable != null)
                {
                    parameters.Add(new DynamicQueryParameter { Name = name, Value = dashboardVariable.Value });
                    continue;
                }

                var variable = allVariables?.FirstOrDefault(v => v.Name == name);
                if (variable != null)
                    parameters.Add(new DynamicQueryParameter { Name = name, Value = converter.Convert(variable.DefaultValue, null, null, null) ?? string.Empty });
            }
            return parameters;
        }

        /// <summary>
        /// The dashboard variables the SQL text names (as @Name), once each.
        /// </summary>
        public static List<UsedVariableModel> GetSqlUsedVariableModels(string sqlText, IEnumerable<DashboardVariableModel> allVariables)
        {
            var result = new List<UsedVariableModel>();
            if (allVariables == null)
                return result;

            foreach (var name in GetSqlVariableNames(sqlText))
            {
                var variable = allVariables.FirstOrDefault(v => v.Name == name);
                if (variable != null)
                    result.Add(new UsedVariableModel { VariableName = variable.Name, SelectedObject = variable.SelectedDatabaseObject?.Name, DisplayField = variable.DefaultDisplayField });
            }
            return result;
        }

        /// <summary>
        /// The variable names an SQL text holds as @Name (without the @), once each, in order.
        /// </summary>
        private static IEnumerable<string> GetSqlVariableNames(string sqlText)
        {
            if (string.IsNullOrEmpty(sqlText))
                return Enumerable.Empty<string>();

            return Regex.Matches(sqlText, @"@(\w+)").Select(m => m.Groups[1].Value).Distinct();
        }

        /// <summary>
        /// The list design of the object stored under the given name, read the way a list loads its
        /// design (the object's design setting of that name for the application type and the user);
        /// null when none is stored.
        /// </summary>
        public static async Task<Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel> GetDataSetAsync(IServerConnector connector, string selectedDatabaseObjectName, string selectedListDesignGuid)
        {
            IObjectDesignSetting setting = await connector.GetDatabaseObjectDesignSetting(selectedDatabaseObjectName, true, true, selectedListDesignGuid);
            if (setting == null)
                return null;

            return new Velrinex.Client.Controls.Dashboard.Models.SettingObjectModel
            {
                Name = selectedListDesignGuid,
                Type = Velrinex.Client.Controls.Dashboard.Enumerables.SettingType.GRID,
                Value = setting.Value,
                objectName = selectedDatabaseObjectName,
            };
        }
    }
}
