/*
 * Picks the view models whose variable control type equals ControlType.FilterText and keeps the
 * caller's concrete view model type.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables {
    public static class DashboardVariableViewModelHelpers {
        public static IEnumerable<VM> GetFilterTextControlTypedVariables<VM>(this IEnumerable<VM> variables) where VM: DashboardVariableViewModel {
            return variables.Where(v => v.VariableModel.ControlType== Enumerables.ControlType.FilterText);
        }

	}
}
