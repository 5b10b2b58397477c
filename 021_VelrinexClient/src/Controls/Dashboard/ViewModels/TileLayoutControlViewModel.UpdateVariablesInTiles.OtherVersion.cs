/*
 * Adds dashboard variables to this layout's variable list and builds tile view models on request.
 * For each used variable that passes IsVariableUnused, a value stored on the dashboard is looked
 * up and the variable's definition is fetched through Connector. Variables that the variable's
 * filter refers to are registered through addVariable before the variable itself is added. The
 * view model is then added under syncRoot. Tile lookup fetches a tile, wraps it and awaits its
 * setup before returning it.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Types;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Controls.Dashboard.ViewModels;
public partial class TileLayoutControlViewModel : ModelBase {
    private async Task UpdateVariablesInTiles(IEnumerable<UsedVariableModel> variables) {
        foreach (var usedVariable in variables.Where(IsVariableUnused)) {
            var filterContext = new FilterContext();
            filterContext.UsedVariable = usedVariable;
            object currentValue = null;
            // A stored value matching the used variable seeds the current value; with no match it
            // stays null.
            var nameWithValue = DashboardModel.VariableValues.FirstOrDefault(filterContext.MatchesNameWithValue);
            if (nameWithValue != null)
                currentValue = nameWithValue.Value;
            var variable = await Connector.GetDashboardVariableAsync(filterContext.UsedVariable.VariableName, "");
            // A definition with any default other than None drops the stored value, so the model
            // is built with a null value.
            if (variable.DefaultValue != null && (DefaultVariableValue)variable.DefaultValue != DefaultVariableValue.None)
                currentValue = null;
            var variableWithValue = new DashboardVariableWithValueModel(variable, new VariableWithValueParametersWrapper {
                FieldType = (eFieldType)variable.FieldType,
                ColumnName = filterContext.UsedVariable.ColumnName,
                DisplayName = filterContext.UsedVariable.DisplayName,
                Value = currentValue
            });
            if (variableWithValue.Filter != null) {
                // The filter is resolved against all variables and the models already in
                // Variables, and every variable it uses is added first, with no value.
                var allVariables = await GetAllVariables();
                var finalFilter = await variableWithValue.Filter.GetFinalFilterWithVariablesAsync(allVariables.ToList(), Variables.Select(DelegateCache.Instance2.ToVariableModel).ToList(), Connector);
                foreach (var filterVariable in finalFilter.UsedVariables) {
                    await addVariable(filterVariable.VariableName, null);
                }
            }
            // Checking and adding under one lock stops code that also locks syncRoot from adding a
            // matching variable in between.
            lock (syncRoot) {
                if (!Variables.Any(filterContext.MatchesVariableValue)) {
                    Variables.Add(new DashboardVariableWithValueViewModel(new VariableViewModelParametersWrapper {
                        VariableWithValueModel = variableWithValue,
                        IsVisible = filterContext.UsedVariable.IsVisible,
                        Connector = Connector,
                        Context = Context
                    }));
                }
            }
        }
    }

    public async Task<TileControlViewModel> GetTileWithTileNameAsync(string group, string tileName, bool groupBreak = false) {
        var tile = await FetchTileInGroupAsync(group, tileName);
        var tileControlViewModel = new TileControlViewModel(tile);
        // Setup is awaited so the caller receives a view model that SetTileControlViewModel has
        // already prepared.
        await tileControlViewModel.SetTileControlViewModel();

        return (TileControlViewModel)tileControlViewModel;
    }
}
