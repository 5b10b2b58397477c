/*
 * Builds name/value pairs for the current dashboard variables, turning reference-type variables
 * into display text through a server query. OpenInstance refills the caller's full list, adds any
 * predefined keys still missing, then appends the predefined subset to the caller's selection
 * list. RefreshToolButtonsAsync reloads the toolbar through LoadToolButtons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {

        private async Task OpenInstance(List<string> predefinedDashboardVariableList, List<Tuple<string, string>> dashboardVariablesWithValues, List<Tuple<string, string>> selectedDashboardVariablesWithValues)
        {
            // Clearing first means this list holds only this call's results, but the selection
            // list is not cleared, so repeated calls append to it.
            dashboardVariablesWithValues.Clear();

            foreach (var variable in DashboardVariables)
            {
                // Non-reference variables keep this plain text, and a null selection becomes an
                // empty string.
                var stringvalue = variable.SelectedValue == null ? string.Empty : variable.SelectedValue.ToString();

                if (variable.Definition.Type == eFieldType.Reference)
                {
                    var dashboardVariableWithValue = variable as SelectableDashboardVariableWithValueViewModel;
                    var columnName = dashboardVariableWithValue.Source.DisplayField;
                    var templateName = dashboardVariableWithValue.TemplateName;
                    object selectedValue = dashboardVariableWithValue.SelectedValue;

                    ServerConnectorDataTable table = new ServerConnectorDataTable(CastTo<IServerConnector>(), templateName, new cFieldNames() { columnName });

                    cFilter filter = new cFilter();
                    // A multi-select variable with a selection uses In so every chosen name
                    // matches; otherwise Name must equal the selected value, even when it is null.
                    var comparison = selectedValue != null && dashboardVariableWithValue != null && dashboardVariableWithValue.IsMultiSelect
                        ? eFieldComparison.In
                        : eFieldComparison.Equal;
                    filter.Comparisons.Add(new cFilterComparison("Name", comparison, selectedValue));

                    await table.Open(filter, null);

                    // When no row matches, the selected value's plain text from above is kept; two
                    // matching rows showing A and B become A and B joined by the semicolon
                    // separator.
                    if (table.Table.Rows.Count > 0)
                    {
                        stringvalue = Common.Utils.Helpers.GeneralHelpers.Join<object>(
                            table.Table.Rows.Select(row => (object)row[columnName])
                            , ControlConstants.SemicolonSplitSeperator);
                    }
                }

                dashboardVariablesWithValues.Add(new Tuple<string, string>(string.Format(ControlConstants.DashboardVariableFormat, variable.Name), stringvalue));
            }

            foreach (var predefinedDashboardVariable in predefinedDashboardVariableList)
            {
                // Predefined keys are compared with the formatted names, so a key already produced
                // above is not added twice.
                if (!dashboardVariablesWithValues.Select(v => v.Item1).Contains(predefinedDashboardVariable))
                    dashboardVariablesWithValues.Add(new Tuple<string, string>(predefinedDashboardVariable, string.Empty));
            }

            // Only pairs whose key is in the predefined list are appended, in the order of the
            // full list.
            selectedDashboardVariablesWithValues.AddRange(dashboardVariablesWithValues.Where(predefinedDashboardVariableKey => predefinedDashboardVariableList.Contains(predefinedDashboardVariableKey.Item1)));
        }

        private async Task RefreshToolButtonsAsync()
        {
            await LoadToolButtons(ToolBarItems, ToolButtonActions, false, false);
        }
    }

}
