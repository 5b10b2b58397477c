/*
 * Passes validation to the grid view model, fetches the setting object for the meta key, and runs
 * data loading under the wait interface.
 */
using System;
using System.Threading.Tasks;

using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.DetailView;
using Velrinex.Client.Common.DatabaseObjectPresenter;

namespace Velrinex.Client.Common.DetailView
{
	public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch
	{
		async Task<bool> ValidateAsync()
		{
			return await gridViewModel.ValidateAsync();
		}

		async Task LoadSettingObjectAsync()
		{
			currentSettingObject = await sConnector.GetSpecificSettingObject(Meta.Key, null);
		}

		/// <summary>
		/// Being async void, callers cannot await this; control returns to them at the first await.
		/// </summary>
		async void LoadData()
		{
			await GetWaitInterface().WaitFor(LoadDataCoreAsync, true, false);
		}
	}
}
