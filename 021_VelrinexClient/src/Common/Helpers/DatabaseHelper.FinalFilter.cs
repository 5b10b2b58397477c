using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Database;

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
            };
        }
    }
}
