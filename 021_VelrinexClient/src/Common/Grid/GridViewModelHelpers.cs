using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;

namespace Velrinex.Client.Common.Grid
{
    public static partial class GridViewModelHelpers
    {
        /// <summary>
        /// Name used to identify the clear-filter action.
        /// </summary>
        public const string ClearFilterName = "clearFilter";

        /// <summary>
        /// Holt die FieldNames-Auswahl aus einem GridViewModel
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static cFieldNames GetCFieldNames(this GridViewModel gridViewModel)
        {
            // ToCFieldNames is reached only when ColumnViewModels is not null; otherwise an empty
            // cFieldNames is returned, so callers never get null.
            var c = gridViewModel.ColumnViewModels?.Select(c => c.FieldName).ToCFieldNames();

            return c ?? new cFieldNames();
        }

        /// <summary>
        /// Get the DisplayNames of the <see cref="GridViewModel"/>
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetDisplayNames(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.DisplayName) ?? Enumerable.Empty<string>();

        /// <summary>
        /// Get the FieldNames of the <see cref="GridViewModel"/>
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetFieldNames(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.FieldName) ?? Enumerable.Empty<string>();

        /// <summary>
        /// Get the FieldTypes of the <see cref="GridViewModel"/> in the correct order
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<eFieldType> GetFieldTypes(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.FieldType) ?? Enumerable.Empty<eFieldType>();

        /// <summary>
        /// Get the FormatStrings of the <see cref="GridViewModel"/>
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetFormatStrings(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.FormatString) ?? Enumerable.Empty<string>();

        /// <summary>
        /// Holt die Horizontalen Ausrichtungen von den Columns
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<HorizontalAlignment> GetHorizontalAlignments(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.HorizontalAlignmentElement) ?? Enumerable.Empty<HorizontalAlignment>();

        /// <summary>
        /// Get the visibilities that are set in the <see cref="GridViewModel"/>
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<bool> GetIsVisibles(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.IsVisible) ?? Enumerable.Empty<bool>();

        /// <summary>
        /// Holt die visibleIndex-Werten von den Columns
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<int> GetVisibleIndexes(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.Element.VisibleIndex) ?? Enumerable.Empty<int>();

        /// <summary>
        /// Get the <see cref="GridColumn.Width"/> that are set in the <see cref="GridViewModel"/>
        /// </summary>
        /// <param name="gridViewModel"></param>
        /// <returns></returns>
        public static IEnumerable<double> GetWidths(this GridViewModel gridViewModel) =>
            gridViewModel.ColumnViewModels?.Select(c => c.Element.Width) ?? Enumerable.Empty<double>();


        #region Commands

        /// <summary>
        /// Apply the DesignInfos to the GridViewModel
        /// </summary>
        /// <param name="listDesign"></param>
        /// <returns></returns>
        public static async Task UpdateListDesign(this GridViewModel gvm,
            SettingObjectModel listDesign)
        {
            await gvm.UntypedUpdateListDesign(listDesign);
        }

        #endregion

        private static async Task UntypedUpdateListDesign(this object instance, object design)
        {
            // Both casts throw InvalidCastException if the caller passes objects of other types.
            var gvm = (GridViewModel)instance;

            var listDesign = (SettingObjectModel)design;
        }

        /// <summary>
        /// Clear the filter of <see cref="GridViewModel.BeginFilter"/> and the
        /// expressions that have been specified in GridSettings
        /// </summary>
        public static async Task ClearFilter(this GridViewModel gvm)
        {
            // An empty cFilter rather than null is passed here, so clearing is kept apart from the
            // rebuild-from-variables path.
            await gvm.ClearFilterAndSetFilterRequest(new cFilter());

            // The hide request is raised only after the clear has been awaited, so the filter UI
            // closes on an already cleared filter.
            gvm.RaiseViewModelEvent(new RequestHideFilterClickEvent(gvm));
        }

        /// <summary>
        /// Im Besonderen für TreeViewGridExtension
        /// </summary>
        /// <param name="gvm"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static async Task ChangeFilter(this GridViewModel gvm,
            SettingObjectModel filter)
        {
            // Only the RawData of the setting object is used; the rest of the setting model is
            // ignored.
            await gvm.ChangeFilter(filter.RawData);
        }

        /// <summary>
        /// Setze den Filter
        /// </summary>
        /// <param name="gvm"></param>
        /// <param name="filter"></param>
        public static async Task ChangeFilter(this GridViewModel gvm,
            cFilter filter)
        {
            await gvm.ClearFilterAndSetFilterRequest(filter);
        }

        /// <summary>
        /// Let build a new Filter for <see cref="GridViewModel.BeginFilter"/>
        /// with the variables specified
        /// </summary>
        public static async Task RefreshFilterToVariables(this GridViewModel gvm)
        {
            // A null filter, unlike the empty cFilter used by ClearFilter, is what this path
            // passes on so the filter is rebuilt from the variables.
            await gvm.ClearFilterAndSetFilterRequest((cFilter)null);
        }

        #region Helper methods

        #region Grid-Functions

        /// <summary>
        /// Fetch the <see cref="cFilter"/> and <see cref="List{T1}"/> at designated places
        /// in the provided <see cref="ObjectInfoGridArgs"/>...
        /// </summary>
        /// <returns></returns>
        private static async Task<Tuple<cFilter, List<DashboardVariableWithValueViewModel>>>
            FetchFilterAndVariables(ObjectInfoGridArgs args)
        {
            // Each step of the path is null-conditional, so args with no raw grid data or no saved
            // variable list give an empty list instead of throwing.
            var node = args.RawDataGrid?["GridSettings"]?["FilterSettingsViewModel"]?["ListDashboardVariableModel"];
            var variables = node?.AsArray().AsModels<DashboardVariableWithValueViewModel>();

            var filter = await args.FilterFromRawData();

            // Variables are never null in the result. The filter is whatever FilterFromRawData
            // returns and is passed on as is.
            return new Tuple<cFilter, List<DashboardVariableWithValueViewModel>>(
                filter, variables ?? new List<DashboardVariableWithValueViewModel>());
        }

        /// <summary>
        /// Trägt den Objektnamen, sofern vorhanden, in die Parameter der Argumente ein.
        /// </summary>
        private static void PopulateArgsDictionary(ObjectInfoGridArgs args)
        {
            if (string.IsNullOrEmpty(args.ObjectName))
                return;

            args.Parameters ??= new Dictionary<string, object>();

            // Any existing "DataView" entry is overwritten by the object name. With a null or
            // empty object name, Parameters stays untouched and may remain null.
            args.Parameters["DataView"] = args.ObjectName;
        }

        #endregion


        /// <summary>
        /// This method adds or let changes a <see cref="SearchTextFilterComparison"/>
        /// into the provided <see cref="cFilter"/>.
        /// Pass 'null' for <paramref name="searchText"/> to remove the
        /// Filter with <see cref="SearchTextFilterComparison"/>
        /// </summary>
        public static void AddSearchTextFilter(this cFilter filter,
            string searchText,
            string databaseObjectName)
        {
            // When null is passed, the comparison goes into a fresh local filter that the caller
            // never sees, because the parameter is passed by value.
            filter ??= new cFilter();

            // SingleOrDefault throws if the filter already holds more than one search-text
            // comparison. This method keeps it at most one by removing before adding.
            var searchTextFilterComparison = filter.Comparisons.OfType<SearchTextFilterComparison>()
                .SingleOrDefault();

            if (searchTextFilterComparison is not null)
                filter.Comparisons.Remove(searchTextFilterComparison);

            // A null or empty searchText only removes the comparison, so passing "" acts the same
            // as passing null.
            if (!string.IsNullOrEmpty(searchText))
                filter.Comparisons.Add(new SearchTextFilterComparison(searchText, databaseObjectName));
        }

        ///<inheritdoc cref="RefreshFilterToVariables(GridViewModel)"/>
        private static async Task<List<DashboardVariableWithValueViewModel>> ResolveVariablesAsync(
            IList<DashboardVariableModel> allVariables,
            IEnumerable<UsedVariableModel> usedVariables,
            ObjectInfoGridArgs args)
        {
            // Verknüpfen, weil diese Einträge in UsedVariables sind ...

            var vfa = new List<DashboardVariableWithValueViewModel>();

            foreach (var v in allVariables)
                // holt die Variable, die in der UsedVariables zugeordnet wird ...
                if (usedVariables.FirstOrDefault(uv => uv.Name.Equals(v.Name, StringComparison.OrdinalIgnoreCase)) is {} uv)
                {
                    // The current Available list is kept so that a used variable without its own
                    // value list (null ListVariableListValueModel) leaves the variable's choices
                    // as they were.
                    var available = v.Available;

                    // holt die Werte
                    v.Available = uv.ListVariableListValueModel?
                        .Select(vm => vm.Value).ToList() ?? available;

                    var variableWithValueViewModel = new DashboardVariableWithValueViewModel(v);

                    variableWithValueViewModel.DataLayerViewModel = args.DataLayerViewModel;

                    // A null value on the used variable keeps whatever value the view model's
                    // constructor took over from the model, so null never clears an existing
                    // value.
                    if (uv.Value != null)
                        variableWithValueViewModel.Value = uv.Value;

                    vfa.Add(variableWithValueViewModel);
                }

            return vfa;
        }

        ///<inheritdoc cref="RefreshFilterToVariables(GridViewModel)"/>
        private static async Task<object> ResolveVariableDefaultAsync(object nameValue,
            IEnumerable<DashboardVariableModel> variables,
            object defaultValue,
            ObjectInfoGridArgs args)
        {
            // The casts take untyped arguments; a wrong type throws at run time rather than at
            // compile time.
            var name = (string)nameValue;
            var variableDefault = (DashboardVariableModel)defaultValue;

            // Variable names match case-insensitively, and a variable with a null Name is skipped
            // rather than throwing. When no variable matches, the caller's default comes back
            // unchanged, as the cast DashboardVariableModel, not as a resolved value.
            return variables.FirstOrDefault(v => v.Name?.Equals(name, StringComparison.OrdinalIgnoreCase) is true) is
                { } variable
                ? await variable.ValueFor(args)
                : variableDefault;
        }

        ///<inheritdoc cref="RefreshFilterToVariables(GridViewModel)"/>
        private static async Task<object> ResolveVariableAsync(object variable, ObjectInfoGridArgs args) =>
            await ((DashboardVariableModel)variable)!.ValueFor(args);

        #endregion
    }
}
