/*
 * Builds the variable view models a grid works with. For each used variable it resolves a value,
 * loads the variable definition from the dashboard service by the variable guid and the filter's
 * guid, and wraps both into a view model that is appended after any already in use.
 * GetDefaultValue picks a value in order: an in-use view model with a matching guid, then a
 * predefined value, then the converted default, then the variable's own computed value.
 */
using System.Collections.Generic;
namespace Velrinex.Client.Common.Grid;

using System.Threading.Tasks;
using Client.Common.Utils;
using Controls.Dashboard.Converters;
using Controls.Dashboard.Enumerables;
using Controls.Dashboard.Models.VariableModels;
using Controls.Dashboard.Models.Wrappers;
using Controls.Dashboard.ViewModels.DashboardVariables;
using Controls.Dashboard.Wrappers;
using CtorArgs;
using Database;
using Wrappers;

public static partial class GridViewModelHelpers
{
    /// <summary>
    /// Each step returns at its first hit, so an in-use value wins over a predefined one even when
    /// both exist. The name is matched against view model Guid values and is also used as the key
    /// into the predefined values.
    /// </summary>
    private static async Task<object?> GetDefaultValue(string name, ObjectInfoGridArgs args, DashboardVariableModel variableDefault)
    {
        DashboardVariableWithValueViewModel? variableViewModel = args.VariablesAlreadyInUse?.FirstOrDefault(model => model.Guid == name);
        if (variableViewModel is not null)
            return variableViewModel.Value;

        Dictionary<string, object>? avs = args.PredefinedVariableValues;
        if (avs is not null && avs.ContainsKey(name))
        {
            // For list fields the raw predefined value is mapped to the list entry whose Value
            // equals it. No match yields null, and more than one match makes SingleOrDefault
            // throw.
            if (variableDefault.Field.Type == Velrinex.Types.eFieldType.List)
                return variableDefault.GetValueList().SingleOrDefault(model => Equals(model.Value, args.PredefinedVariableValues[name]));
            return args.PredefinedVariableValues[name];
        }

        DefaultVariableValueWrapper? parameters = variableDefault?.Value;
        // Relative date controls skip the converter and fall through to GetValue, as does any
        // variable whose Value wrapper is null.
        if (parameters is not null && variableDefault!.Control.Type != ControlType.RelativeDateControl)
            return new DashboardVariableToDefaultValueConverter(DashboardService.Instance).Convert(variableDefault.DefaultValue, null, null, null);

        return await variableDefault.GetValue(args);
    }

    public static async Task<List<DashboardVariableWithValueViewModel>> GetVariablesAndValues(this ObjectInfoGridArgs args, IEnumerable<UsedVariableModel> usedVariables, IList<DashboardVariableModel> allVariables)
    {
        List<DashboardVariableWithValueViewModel>? allVariablesWithValueViewModels;
        if (args.VariablesAlreadyInUse is not null)
        {
            // When the incoming collection is already a List, that same instance is extended, so
            // the caller sees the new entries.
            allVariablesWithValueViewModels = args.VariablesAlreadyInUse as List<DashboardVariableWithValueViewModel>;
            // When the incoming collection is not a List, a copy is made, so additions below do
            // not reach args.VariablesAlreadyInUse.
            allVariablesWithValueViewModels ??= args.VariablesAlreadyInUse.ToList();
        }
        else
            allVariablesWithValueViewModels = new List<DashboardVariableWithValueViewModel>();

        foreach (UsedVariableModel variable in usedVariables)
        {
            // This is null when no definition has the id, and duplicate ids make SingleOrDefault
            // throw.
            DashboardVariableModel? variableDefault = allVariables.SingleOrDefault(model => model.Id == variable.VariableId);

            object? value = await GetVariableValue(variable.VariableGuid, allVariables, variableDefault, args);

            DashboardVariableModel variableModel = await DashboardService.Instance.GetVariable(variable.VariableGuid, args.FilterData.Guid);

            var parametersWrapper = new VariableWithValueParametersWrapper()
            {
                Value = value,
                VariableId = variable.VariableId,
                VariableName = variable.VariableName
            };
            var variableWithValue = new DashboardVariableWithValueModel(variableModel, parametersWrapper);

            var viewModelParameters = new VariableViewModelParametersWrapper()
            {
                FilterDataId = args.FilterData.Id,
                HasCustomizeValue = variable.HasCustomizeValue,
                DashboardService = DashboardService.Instance,
                Model = variableWithValue
            };
            // Entries are appended in the order of usedVariables, after those already present.
            allVariablesWithValueViewModels.Add(new DashboardVariableWithValueViewModel(viewModelParameters));
        }

        return allVariablesWithValueViewModels;
    }
}
