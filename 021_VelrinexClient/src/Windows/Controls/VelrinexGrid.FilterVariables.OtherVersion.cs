/*
 * Keeps the grid's dashboardVariables list in step with its filter text and selected filter.
 * Variables from VariableSource or from a passed model set are added when no entry with the same
 * name exists; existing entries get the current or original filter text. Other methods remove
 * entries, decide whether an incoming variable is added, or resolve a single variable's value on
 * demand. Selecting a filter runs the selector's command and then copies passed values onto
 * filter-kind variables. Lua extensions and expression fields go through their own objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Types;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Matches each VariableSource variable to a list entry by exact, case-sensitive
        /// Name.Value.
        /// </summary>
        private void RebuildVariableParameters()
        {
            foreach (var variable in VariableSource.Variables)
            {
                if (!dashboardVariables.Any(v => v.Name.Value == variable.Name.Value))
                {
                    var variableWrapper = new VariableViewModelParametersWrapper();

                    // A new entry takes the source type cast to eFieldType and the current filter
                    // text as its value.
                    variableWrapper.SetVariable(variable.WithParameters(new VariableWithValueParametersWrapper()
                    {
                        Type = (eFieldType)variable.Type,
                        Value = ViewModel.GridSettings.FilterText
                    }));

                    dashboardVariables.Add(variableWrapper.ViewModel);
                }
                else
                {
                    // Single throws if two entries share the name, so names in dashboardVariables
                    // must stay unique.
                    var existingVariable = dashboardVariables.Single(v => v.Name.Value == variable.Name.Value);

                    // A null or empty filter text falls back to OriginalFiltertext.
                    existingVariable.SetValue(string.IsNullOrEmpty(ViewModel.GridSettings.FilterText) ? OriginalFiltertext : ViewModel.GridSettings.FilterText);
                }
            }
        }

        /// <summary>
        /// Adds any model not already present by name, then refreshes the temporary original-filter
        /// variable.
        /// </summary>
        private async Task<bool> ValidateVariablesAsync(IEnumerable<DashboardVariableModel> dashboardVariableModels)
        {
            foreach (var variable in dashboardVariableModels)
            {
                if (dashboardVariables.Any(dashboardVariableWithValueViewModel => dashboardVariableWithValueViewModel.Variable.Name == variable.Name.Value))
                    continue;

                // When _isUiGridChange is set, the value becomes a path rather than the text
                // itself. For example, a grid named Orders gives "Orders.OriginalFiltertext".
                variable.Value.SetValue((_isUiGridChange ? $"{Name}.{nameof(OriginalFiltertext)}" : OriginalFiltertext)!);

                var newVariable = new VariableViewModelParametersWrapper();
                newVariable.SetVariable(variable.WithParameters(new VariableWithValueParametersWrapper()
                {
                    Type = variable.Type.Value,
                    Value = variable.GlobalObject?.Value,
                    ValueSetter = variable.ValueSetter,
                    ValueGetter = variable.ValueGetter
                }));

                dashboardVariables.Add(newVariable.ViewModel);
            }

            // Single throws unless exactly one entry carries TmpOriginalFilterFieldName, so that
            // variable must be in the list by this point.
            var tmpOriginFilterFieldName = dashboardVariables.Single(variable => variable.Variable.Name.Value == TmpOriginalFilterFieldName);

            // The value is only overwritten when the variable already holds a non-empty string.
            if(!string.IsNullOrEmpty(tmpOriginFilterFieldName.Variable.Value.GetValueWrapper().StringValue))
                tmpOriginFilterFieldName.Variable.Value.SetValue(OriginalFiltertext);

            // Returns true on every path that does not throw.
            return true;
        }

        /// <summary>
        /// Removal is skipped for a locked grid state and for Selection and MultiSelection grids.
        /// </summary>
        private void RemoveNonMatchingVariables()
        {
            if (GridState != null && GridState.IsLocked)
            {
                return;
            }

            if (GridType == GridType.Selection)
            {
                return;
            }

            if (GridType == GridType.MultiSelection)
            {
                return;
            }

            // ToList takes a snapshot, so RemoveAll can change the list while the loop runs.
            // RemoveAll drops every reference equal to the matched entry.
            foreach (var variable in dashboardVariables.ToList().Where(AllVariablesMatch))
            {
                dashboardVariables.RemoveAll(v => v == variable);
            }
        }

        /// <summary>
        /// A false result means the variable was added to the list. A true result means it was not:
        /// the grid is a Selection grid, or a filter-kind entry with the parsed name already
        /// exists.
        /// </summary>
        private bool FilterEditFormatConditionEvent(string valueText, DashboardVariableWithValueViewModel variable)
        {
            var result = false;
            // All checks and the Add run under syncRoot, so concurrent callers cannot interleave
            // list changes.
            lock (syncRoot)
            {
                if (GridType == GridType.MultiSelection)
                {
                    dashboardVariables.Add(variable);

                    return false;
                }
                else if (GridType == GridType.Selection)
                {
                    return true;
                }

                // All is true on an empty list, so the first variable is added whenever no current
                // filter is set.
                if (dashboardVariables.All(dd => dd.Variable.Kind == eVariableKind.OtherVariable) &&
                    ViewModel.FilterManager?.CurrentFilter == null)
                {
                    dashboardVariables.Add(variable);

                    return false;
                }

                var parsedFilter = DashboardVariableParser.ParseFilter(valueText);

                // The name parsed from valueText is compared only with filter-kind entries.
                if (dashboardVariables.ToList().Any(dd =>
                        dd.Variable.Kind == eVariableKind.FilterVariable && dd.Name.Value == parsedFilter.Name))
                {
                    result = true;
                }
                else
                {
                    dashboardVariables.Add(variable);
                    result = false;
                }
            }
            return result;
        }

        public async Task LoadLuaExtensionsAsync()
        {
            // A null deserialization result yields a completed task, so awaiting it does nothing.
            Task task = JsonConvert.DeserializeObject<DatabaseLuaModel?>(ConnectorDataTable.LuaCode)?.Read(this) ?? Task.CompletedTask;
            await task;
        }

        private async Task<bool> FilterVariablesAsync(FilterVariableWrapper filterVariable, 
            IEnumerable<DashboardVariableModel>? allObjectVariables = null)
        {
            var finalVariable = new DashboardVariableModel();

            // The result is true when the server conversion of the parsed value is non-null.
            // TryAdd leaves an existing Name key unchanged.
            finalVariable.ParseFilter(filterVariable, allObjectVariables);

            var convertedValue = await ConnectorHelper.Core.ProcessServerValueResultJsonAsync(finalVariable.Value);

            if (convertedValue is Dictionary<string, object?> dictionary)
            {
                dictionary.TryAdd("Name", finalVariable.GetValue());
            }

            return convertedValue != null;
        }

        public async Task ChangeSelectedFilterByGuid(string guid) 
        {
            // Contains matches the guid anywhere inside the selected filter name. The first such
            // entry wins.
            var firstFilter = dashboardVariables.FirstOrDefault(v => v.FilterSelector.SelectedFilterName.Contains(guid));

            if (firstFilter == null)
            {
                return;
            }

            // Passes the selector's Text, which ChangeSelectedFilter then compares exactly with
            // SelectedFilterName.
            await ChangeSelectedFilter(firstFilter.FilterSelector.Text.ToString());
        }

        public async Task ChangeSelectedFilter(string name, Dictionary<string, object?>? variables = null) 
        {
            // Only the first entry with an exact name match has its command executed. If no entry
            // matches, nothing is selected, but the value copy below still runs.
            dashboardVariables.FirstOrDefault(v => v.FilterSelector.SelectedFilterName == name)?.FilterSelector.SelectFilterCommand.Execute(null);

            if (variables != null && variables.Any())
            {
                var currentFilterVariables = dashboardVariables.Where(v => v.Variable.Kind == eVariableKind.FilterVariable);
                currentFilterVariables.ToList().ForEach(v => 
                {
                    // Each dictionary key equal to a filter variable's name sets that variable's
                    // value; keys that match no name are ignored.
                    variables.Select(v => v.Key).ToList().ForEach(key => 
                    {
                        if (key == v.Name)
                        {
                            v.Variable.Value.SetValue(variables[key]);
                        }
                    });                    
                });
            }

        }

        /// <summary>
        /// Returns silently when there is no manager or no item with the exact name.
        /// </summary>
        public async Task AddExpressionFieldToGrid(string name)
        {
            if (ExpressionManager == null)
            {
                return;
            }

            var expressionItem = ExpressionManager.ExpressionItems.FirstOrDefault(item => item.Name == name);

            if (expressionItem == null)
            {
                return;
            }

            ExpressionManager.SelectedItem = expressionItem;

            if (ExpressionManager.EditItemCommand.CanExecute(null))
            {
                // The edit command runs on the dispatcher, and the refresh runs only after it
                // completes.
                await Dispatcher.InvokeAsync(() => ExpressionManager.EditItemCommand.Execute(null));
                ExpressionManager.ExpressionRefreshCommand.Execute(null);
            }
        }

        private async Task<object?> ResolveVariableAsync(string name, IEnumerable<DashboardVariableModel> 
            dashboardVariableModels, DashboardVariableModel variableTmp)
        {
            // The names are compared case-insensitively.
            if (name.ToLower() == variableTmp.Name.Value.ToLower())
            {
                var isFilter = variableTmp.Kind.Value == eVariableKind.FilterVariable;
                // For a filter variable in grid Orders with Extension Region, this gives
                // "Orders.Region". With an empty extension it gives "Orders". A non-filter
                // variable gets the extension alone.
                var properTmp = $"{(isFilter ? $"{Name}{(string.IsNullOrEmpty(variableTmp.Extension.Value) ? "" : ".")}" : "")}{variableTmp.Extension.Value}";
                var shouldUseFilterTranslator = !string.IsNullOrEmpty(isFilter ? OriginalFiltertext : properTmp);

                // A filter variable gets OriginalFiltertext, and any other variable gets the built
                // path. Either becomes null when that chosen string is empty.
                variableTmp.Value.SetValue(shouldUseFilterTranslator ? isFilter ? OriginalFiltertext : properTmp : null);

                return await variableTmp.CalculateValueAsync(dashboardVariableModels);
            } 

            // Compares only the last dot segment, so "Orders.Region" matches "Region". The branch
            // runs only when no entry shares that segment and OriginalFiltertext is non-null.
            if (dashboardVariables.Any(ff => ff.Name.Value.Split(".").LastOrDefault() == name.Split(".").LastOrDefault()) == false && OriginalFiltertext != null)
            {
                // If the extension equals the requested name, ignoring case, the extension is
                // replaced by the variable's own name.
                var shouldKeepOriginalName = variableTmp.Extension.Value.ToLower() == name.ToLower();

                if (shouldKeepOriginalName)
                {
                    variableTmp.Extension.Value = variableTmp.Name.Value;
                }

                var tmp = variableTmp.Value.GetValueWrapper();
                tmp.StringValue = OriginalFiltertext;
                variableTmp.Value.SetValue(tmp);

                // Forces the variable to Text so the original filter string is read as plain text.
                variableTmp.Type.Value = eFieldType.Text;

                variableTmp.Variable.Value.GetValueWrapper().StringValue = OriginalFiltertext;

                return await VelrinexGridInteropExtensions.GetValueAsync(variableTmp, dashboardVariableModels);
            }

            // Returns null when the name matches neither the variable nor the fallback condition.
            return null;
        }
    }
}
