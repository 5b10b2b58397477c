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
    }
}
