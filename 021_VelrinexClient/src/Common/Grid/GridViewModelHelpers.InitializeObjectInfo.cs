/*
 * Fills a grid view model from ObjectInfoGridArgs by awaiting the filter and variable values,
 * copying table, layout, column and role settings onto it, and then loading the object info while
 * it is flagged as initializing. CreateSelectionViewModel makes a single- or multi-selection grid
 * and sends it through the same path.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Grid;

public static partial class GridViewModelHelpers
{
    /// <summary>
    /// Initialisiert ein typisiertes Grid-ViewModel gemäß Konfiguration in den CtorArgs
    /// </summary>
    public static async Task<VM> InitializeObjectInfo<VM>( VM vm, ObjectInfoGridArgs args ) where VM : GridViewModel
    {
        // A null result leaves both the load filter and the variable values null.
        var filterAndVariables = await SetFilter( args );
        var loadFilter = filterAndVariables?.Item1;
        var dashboardVariablesWithValue = filterAndVariables?.Item2;
        var columns = args.GetColumns();

        vm.TableObject = args.GetTableObject();
        vm.Filter = loadFilter;
        vm.DashboardVariables = args.GetDashboardVariables();
        // Null variable values become an empty collection, so Variables is never null here.
        vm.Variables = new ObservableCollection<DashboardVariableWithValueViewModel>( dashboardVariablesWithValue ?? Enumerable.Empty<DashboardVariableWithValueViewModel>() );
        // A missing role id falls back to 0.
        vm.UserRoleId = args.GetUserRoleId() ?? 0;
        vm.UseCustomLayout = false;
        vm.PreSortInfo = args.LayoutSettings?.SortInfo;
        vm.FormatConditions = args.LayoutSettings?.View.FormatConditions;
        vm.SetColumns( columns );
        vm.layoutId = args.LayoutSettings?.LayoutId ?? 0;
        vm.MainDashboardTypeId = args.GetMainDashboardTypeId();
        vm.TopRowCount = null;

        // The using ends the initializing state when LoadAsync finishes, even if it throws.
        using ( vm.IsInit( true ) )
        {
            await vm.LoadAsync( args.GetObjectInfo(), -1 );
        }

        return vm;
    }

    /// <summary>
    /// The cast throws if Create returns another grid type.
    /// </summary>
    public static async Task<SelectionGridViewModel> CreateSelectionViewModel( bool isMultiSelection, ObjectInfoGridArgs args ) =>
        await InitializeObjectInfo( (SelectionGridViewModel)GridViewModel.Create( isMultiSelection ? GridType.MultiSelection : GridType.Selection ), args );
}
