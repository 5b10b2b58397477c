/*
 * Adds one dashboard variable to Variables, filled with the matching value from this dashboard's
 * DashboardModel. The definition comes from DataManager and receives the value and two property
 * names through SetValue. If the result has a final filter, each variable that filter uses is
 * added first. The name is checked again under syncRoot before adding, because the awaits let
 * other loads add it meanwhile.
 */
using DevExpress.Mvvm;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.ViewModels
{
    public partial class TileLayoutControlViewModel : ModelBase
    {
        #region methodes

        private async Task LoadFinalFilterVariableDataFromDashboardNameAsync(UsedVariableModel variable)
        {
            // Stops when a variable with this name already exists; the negated All reads as Any
            // with equality.
            if (!this.Variables.All(e => e.Name != variable.VariableName)) return;
            if (variable.VariableName == "selectedvalueatplace") return;

            object value = null;
            // The name match here ignores case, unlike the exact checks against Variables; with no
            // match, value stays null.
            var finalVar = this.DashboardModel.VariablesWithValue.FirstOrDefault(e => e.Name.ToLower() == variable.VariableName.ToLower());
            if (finalVar != null) value = finalVar.Value;

            var dv = await this.DataManager.GetVariableForDashboardName(variable.VariableName);

            var pw = new VariableWithValueParametersWrapper
            {
                Type = dv.Type,
                PropertyToHaveOrValue = variable.VariableName1,
                PropertyToMakeEmpty = variable.VariableName2,
                Value = value
            };

            var finalFilterDvWithValue = dv.SetValue(pw);

            if (finalFilterDvWithValue.FinalFilter != null)
            {
                var finalVariables = await this.GetAllVariables();

                var task = finalFilterDvWithValue.FinalFilter.ParseAndConvertFinalFilterString(finalVariables.ToList(), this.Variables.Select(e => e.VariableModel).ToList(), this.DataManager);

                // After this await, reading task.Result below cannot block.
                await task;

                foreach (var item in task.Result.UsedVariables)
                {
                    // Dependencies are added with a null value, before the variable that refers to
                    // them.
                    await this.addVariable(item.Name, null);
                }
            }

            lock (syncRoot)
            {
                // Exact, case-sensitive name check, repeated because of the awaits above.
                if (this.Variables.All(e => e.Name != variable.VariableName))
                {
                    var varWithVal = new VariableViewModelParametersWrapper
                    {
                        Model = finalFilterDvWithValue,
                        IsReadOnly = variable.IsReadOnly,
                        DataManager = this.DataManager,
                        DesignMode = this.DesignMode
                    };

                    this.Variables.Add(varWithVal.ViewModel);
                }
            }
        }

        #endregion
    }
}
