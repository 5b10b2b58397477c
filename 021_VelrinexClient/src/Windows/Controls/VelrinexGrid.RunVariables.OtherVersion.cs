/*
 * Loads the grid's dashboard variables and builds the filter that is applied to the grid's data
 * from them. The single method either restores the variable inputs from a cache, or fetches the
 * current user's dashboard variable models and matches them against the existing inputs. It then
 * asks BaseFilter for a filter plus a list of filter variables, and prepares and resolves that
 * filter on the server. The result is applied either variable by variable or as one filter, and
 * the cell source and variables control are refreshed at the end.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid:UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it and only run to its first
        /// await before it returns to them. useCacheIfPossible allows the cache path, and
        /// addVariables true skips the whole-filter apply at the end.
        /// </summary>
        public async void runVariables(bool useCacheIfPossible, bool addVariables)
        {
            if (isHierarchyLoaded)
                return;

            if (VariablesControl == null)
                return;

            this.Log(NameLookup.Get(188040) + Name + NameLookup.Get(28676), null, NameLookup.Get(188120));

            if (useCacheIfPossible)
            {
                this.Log(string.Format(NameLookup.Get(188166), Name), null, NameLookup.Get(188120));
                // Only a successful restore ends the method here. On a failed restore it falls
                // through to a full load from the server.
                if (VariablesControl.TryRestoreFromCache(this))
                {
                    await VariablesControl.RefreshAsync(false);
                    CellSource.RefreshData();
                    this.Log(NameLookup.Get(188040) + Name + NameLookup.Get(177484), null, NameLookup.Get(188120));
                    return;
                }
            }

            // When edits are pending the current inputs are kept, so the loop below only updates
            // their Context or adds inputs that are missing.
            if (!VariablesControl.HasPendingChanges)
                VariablesControl.Variables.Clear();

            var variables =
                await ServerConnection.Database.GetDashboardVariablesAsync(ServerConnection.Database.GetVariableOwner(ServerConnection.CurrentUser));

            IList<DashboardVariableModel> variablesList;

            // An existing list is reused as is, and any other sequence is copied with ToList.
            if ((variables as IList<DashboardVariableModel>) is IList<DashboardVariableModel> temp)
                variablesList = temp;
            else
                variablesList = variables.ToList();

            BaseFilter.DashboardVariables = variablesList;
            // This drops the comparisons that IsUnboundVariableComparison flags before the
            // variables are reapplied.
            BaseFilter.Comparisons.RemoveAll(IsUnboundVariableComparison);

            if (BaseFilter.HasDashboardVariables)
            {
                foreach (var variableModel in BaseFilter.DashboardVariables)
                {
                    // Each model gets one input. If a matching input exists, it is rebound to the
                    // host's context; otherwise a new view model is created with the model's field
                    // type.
                    if (VariablesControl.Variables.Any(variable => MatchesVariableModel(variable, variableModel)))
                    {
                        // This takes the first input that matches the model, which Any has just
                        // confirmed exists, so the lookup uses the same predicate as the check.
                        VariablesControl.Variables.First(variable => MatchesVariableModel(variable, variableModel)).Context = VariablesControl.Host.Context;
                    }
                    else
                    {
                        var parameters = new VariableViewModelParametersWrapper();
                        var valueParameters = new VariableWithValueParametersWrapper();
                        valueParameters.FieldType = (eFieldType)variableModel.FieldType;
                        valueParameters.Context = VariablesControl.Host.Context;
                        parameters.Variable = variableModel.CreateVariable(valueParameters);
                        VariablesControl.Variables.Add(parameters.CreateViewModel());
                    }
                }
            }

            filterVariables.Clear();

            // Item1 is the filter built from the current input values. Item2 holds the filter
            // variables that are collected into filterVariables.
            var filterResult = await BaseFilter.ApplyDashboardVariablesAsync(VariablesControl.Variables.Select(ToValueModel), variablesList, ServerConnection.Database);
            filterVariables.AddRange(filterResult.Item2);

            var filter = filterResult.Item1;
            filter = filter.Prepare();
            filter = await ServerConnection.Database.ResolveFilterAsync(filter, ServerConnection.CurrentUser);

            // The stored filter text is reapplied only when no input is a filter-text variable.
            if (VariablesControl.Variables.All(IsNotFilterTextVariable) && !string.IsNullOrEmpty(OriginalFiltertext))
                ApplyFilterText(OriginalFiltertext);

            // For a master-detail hierarchy the filter variables are discarded, so the
            // per-variable branch below is skipped.
            if (HasHierarchy && GridSettings.HierarchyType == GridHierarchyType.MasterDetail)
                filterVariables.Clear();

            if ((filterVariables.Count > 0) && !VariablesControl.HasPendingChanges)
            {
                this.Log(NameLookup.Get(188278), null, NameLookup.Get(188120));

                var dashboardVariables =
                    await ServerConnection.Database.GetDashboardVariablesAsync(ServerConnection.Database.GetVariableOwner(ServerConnection.CurrentUser));

                VariablesControl.Variables.Clear();

                // The loop works on a copy of filterVariables, so it never enumerates that
                // collection while awaiting.
                var filterVariableList = filterVariables.ToList();
                foreach (var filterVariable in filterVariableList)
                {
                    await ApplyFilterVariableAsync(filterVariable, dashboardVariables);
                }

                this.Log($"{NameLookup.Get(188356)}{filterVariableList.Count}{NameLookup.Get(188372)}", null, NameLookup.Get(188120));

                // After the per-variable pass, the freshly fetched dashboard variables are applied
                // again, with null and false as the extra arguments.
                await ApplyDashboardVariablesAsync(dashboardVariables, null, false);

                this.Log(NameLookup.Get(188398), null, NameLookup.Get(188120));
            }
            else if (!addVariables && !VariablesControl.HasPendingChanges)
            {
                await ApplyFilterAsync(filter);
            }

            CellSource.RefreshData();

            // The pending flag is cleared only at this point, so every earlier check in this call
            // sees the same value.
            if (VariablesControl.HasPendingChanges)
                VariablesControl.HasPendingChanges = false;

            await VariablesControl.RefreshAsync(false);

            this.Log(NameLookup.Get(188486), null, NameLookup.Get(188120));
        }
    }
}
