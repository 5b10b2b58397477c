/*
 * Async extension helpers that set a GridViewModel's caption, data source, variables and filter,
 * either by copying them from a freshly built object-info grid or by clearing them.
 */
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Grid
{
    public static partial class GridViewModelHelpers
	{
		public static async Task CreateGridFilter(this GridViewModel gvm, cFilter filter)
		{
			// The grid's current settings are carried over, with only the filter replaced; the
			// variables callback and parent window are left null.
			var args = new ObjectInfoGridArgs
			{
				Columns = gvm.Columns,
				Filter = filter,
				Caption = gvm.Caption,
				DataSourceName = gvm.DataSourceName,
				LayoutName = gvm.LayoutName,
				RowCount = gvm.RowCount,
				GetVariablesAction = null,
				ParentWindow = null,
			};

			// A separate grid is built from these args, then its values are copied onto gvm.
			var loadedGrid = await CreateObjectInfo(args);

			using (gvm.BeginUpdate(true))
			{
				gvm.Caption = loadedGrid.Caption;
				await gvm.LoadSourceAsync(loadedGrid.DataSourceName, -1);
			}

			gvm.Variables = loadedGrid.Variables;
			gvm.Filter = loadedGrid.Filter;
		}

		public static async Task ResetObjectTreeSelectedObjectTypeValues(this GridViewModel gvm)
		{
			gvm.Caption = "";
			gvm.Filter = new cFilter();
			gvm.Variables = new ObservableCollection<DashboardVariableWithValueViewModel>();

			// The data source is reloaded with a null name only after the caption, filter and
			// variables have been reset.
			await gvm.LoadSourceAsync(null, -1);
		}

		public static async Task<GridViewModel> CreateObjectInfo(ObjectInfoGridArgs args)
		{
			// A new ObjectInfo-type grid is created and filled from args by InitializeObjectInfo.
			return await InitializeObjectInfo(GridViewModel.Create(GridType.ObjectInfo), args);
		}
	}
}
