using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    public static class DashboardFunctions
    {
        /// <summary>
        /// One view model per variable of the dependant dashboard, on its connector; none for a
        /// null dashboard.
        /// </summary>
        public static List<DashboardVariableViewModel> CreateDashboardVariableViewModelsFromDependandDashboard(IDependantDashboard dashboard)
        {
            if (dashboard?.DashboardVariables == null)
                return new List<DashboardVariableViewModel>();

            return dashboard.DashboardVariables
                .Select(variable => new DashboardVariableViewModel
                {
                    Connector = (dashboard as IParent)?.Connector,
                    VariableModel = variable
                })
                .ToList();
        }
    }
}
