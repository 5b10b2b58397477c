/*
 * Adds a named dashboard variable to the Variables collection as a view model, fetching its
 * definition through Connector. When the variable's selection box filter refers to other
 * variables, recursive calls add those first, so dependencies appear in the list ahead of the
 * variable that uses them. Errors are logged instead of thrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Tiles;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using DateTime = System.DateTime;
using Exception = System.Exception;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        public async Task addVariable(string variableName, object value)
        {
            try
            {
                // Names already in the list are skipped, which also stops a dependency shared by
                // several filters from being added twice.
                if (Variables.Any(x => x.Name == variableName))
                {
                    return;
                }

                var variable = await DashboardVariableModel.GetVariableByName(Connector, variableName, SingletonHolder635.anLZAN2gR(21458, SingletonHolder635.SharedInstance1));
                // An unknown name adds nothing and is not reported.
                if (variable == null)
                {
                    return;
                }

                if (variable.SelectionBoxFilter != null)
                {
                    var allVariables = await DashboardVariableModel.GetAllVariables(Connector, SingletonHolder635.anLZAN2gR(21458, SingletonHolder635.SharedInstance1));
                    // The filter is resolved against all known variables and those already on the
                    // dashboard, to find which variables it uses.
                    var filterWrapper = await DatabaseHelper.GetFinalFilterWithVariables(variable.SelectionBoxFilter, allVariables.ToList(), Variables.Select(x => x.VariableModel).ToList(), Connector);
                    var usedVariableList = filterWrapper.UsedVariables;
                    foreach (var usedVariable in usedVariableList)
                    {
                        // Dependencies get a null value, so they keep their default. Each nested
                        // call catches its own exceptions, so a failed dependency does not stop
                        // this variable from being added.
                        await addVariable(usedVariable.VariableName, null);
                    }
                }

                var variableWithValueParametersWrapper = new VariableWithValueParametersWrapper();
                // Only a non-null value overrides the wrapper's default.
                if (value != null) variableWithValueParametersWrapper.Value = value;
                var variableWithValue = variable.WithValue(variableWithValueParametersWrapper);

                if (variableWithValue != null)
                {
                    var dashboardVariablesList = Variables;
                    VariableViewModelParametersWrapper parameters = new VariableViewModelParametersWrapper()
                    {
                        VariableWithValueModel = variableWithValue,
                        Desktop = ParentObject,
                        Connector = Connector,
                    };
                    var newItem = new DashboardVariableWithValueViewModel(parameters);
                    dashboardVariablesList.Add(newItem);
                }
            }
            catch (Exception e)
            {
                this.LogException(e, e.Message, true, LogLevel.Error, "");
            }
        }
    }
}
