/*
 * Adds a filter variable to the grid's dashboard variables and checks whether the container's
 * child object has children. AddFilterVariable skips names that are already present, loads the
 * object's variable list from the server when the caller passes none, works out a default value,
 * fetches that variable's definition, and passes the built view model to AddDashboardVariable.
 * LoadChilds asks the server for the child objects and reports whether any came back.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings
{
    /// <summary>
    /// Returns false right away when the name is taken; otherwise it returns whatever
    /// AddDashboardVariable reports.
    /// </summary>
    private async Task<bool> AddFilterVariable(FilterVariableWrapper filterVariable, IEnumerable<DashboardVariableModel>? allObjectVariables)
    {
        // Only add the filter variable if no dashboard variable with the same name exists yet.
        if (!VariablesViewModel.Variables.All(variable => variable.Name != filterVariable.Name))
            return false;

        // Callers that already loaded the list can pass it in to skip this server call; only a
        // null argument triggers the fetch.
        if (allObjectVariables == null)
            allObjectVariables = await container.ServerConnector.GetContainerObjectVariables(container.ServerConnector.ResolveObjectName(container.DatabaseObject));

        IList<DashboardVariableModel> variables;

        // A null result from the server is treated as no variables, and an existing IList is
        // reused as is rather than copied.
        if (allObjectVariables == null)
            variables = new List<DashboardVariableModel>();
        else if (allObjectVariables is IList<DashboardVariableModel> listVariables)
            variables = listVariables;
        else
            variables = allObjectVariables.ToList();

        // Gives null when no variable matches and throws if two variables share the name.
        DashboardVariableModel? allObjectVariable = variables.SingleOrDefault(variable => variable.Name == filterVariable.Name);

        object? defaultValueObject = await GetDefaultVariableValue(filterVariable.Name, variables, allObjectVariable);

        string objectName = container.ServerConnector.ResolveObjectName(container.DatabaseObject);
        // This definition supplies the variable type and CreateValue, which turns the default
        // value into a typed value using the filter's enum names.
        DashboardVariableModel variableModel = await container.ServerConnector.GetContainerObjectVariable(filterVariable.Name, objectName);

        VariableViewModelParametersWrapper variableParameters = new VariableViewModelParametersWrapper
        {
            variablesViewModel = VariablesViewModel,
            databaseObject = container.DatabaseObject,
            objectData = filterVariable.objectData,
            value = variableModel.CreateValue(
                      new VariableWithValueParametersWrapper
                      {
                          fieldType = variableModel.eVariableType,
                          value = defaultValueObject,
                          enumName = filterVariable.enumName,
                          enumModuleName = filterVariable.enumModuleName
                      }),
            desktop = this,
            serverConnector = container.ServerConnector,
            isEditable = filterVariable.isEditable
        };

        DashboardVariableWithValueViewModel variableViewModel = variableParameters.CreateViewModel();

        return AddDashboardVariable(filterVariable.Name, variableViewModel);
    }

    /// <summary>
    /// Checks whether the object of the container has child objects
    /// </summary>
    /// <returns></returns>
    async Task<bool> LoadChilds()
    {
        var childs = await ServerConnector.GetChildsOfObject(container?.DatabaseChildObject);

        // A null result counts as having no children.
        if (childs == null)
            return false;

        return childs.Count > 0;
    }
}
