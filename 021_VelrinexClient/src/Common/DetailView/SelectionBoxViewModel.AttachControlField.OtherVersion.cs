/*
 * Binds a selection box view model to a control field and gives asynchronous access to the
 * control's selected row and to applying suggestions. AttachControlFieldAsync copies the field's
 * state, subscribes to its changes, loads the field, and then registers itself on the field view
 * model. GetSelectedRowAsync returns a cached row when one is available, or else waits for the
 * control's pending selection.
 */
using System;
using System.Threading.Tasks;
using System.Reflection;
using Velrinex.Types;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Common.DataLayer;
using Newtonsoft.Json;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.DetailView
{
	public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch
	{
		public async Task AttachControlFieldAsync(VelrinexControlFieldViewModel ecfViewModel)
		{
			this.ColumnName = ecfViewModel.ColumnName;
			this.DisplayText = this.GetDisplayText();
			this.IsReadOnly = ecfViewModel.IsReadOnly;
			this.IsMandatory = ecfViewModel.IsMandatory;
			// The handler forwards ecfViewModel itself, not the sender, to
			// OnControlFieldPropertyChanged.
			ecfViewModel.PropertyChanged += (sender, e) => this.OnControlFieldPropertyChanged(ecfViewModel, e);

			DetailViewViewModel cDetailViewViewModel = ecfViewModel.DetailViewViewModel;
			await this.LoadFieldAsync(ecfViewModel.FieldDecorator, cDetailViewViewModel.ObjectFields, cDetailViewViewModel.DatabaseObject, ecfViewModel.FieldName);

			// The back-reference is set only after LoadFieldAsync finishes, so the field receives
			// an already loaded selection box.
			ecfViewModel.SelectionBoxViewModel = this;
		}

		#region ISelectionBoxViewModelPlatformSpecificPatch

		public async Task<GridDataRow?> GetSelectedRowAsync()
		{
			if (this.TryGetSelectedRow(out IDataRow? cSelectedRow))
			{
				// A cached result counts even when it is null, so null is returned without waiting
				// on the control.
				return cSelectedRow is null ? null : new GridDataRow(cSelectedRow);
			}

			await this.WaitForControlAsync();

			Task<object> cSelectionTask = this.MUNIXOCONTROL.SelectionTaskCompletionSource.Task;
			try
			{
				await cSelectionTask;
			}
			catch (Exception ex)
			{
				// A canceled selection returns null, while any other failure is logged and
				// rethrown.
				if (!cSelectionTask.IsCanceled)
				{
					this.LogError("Unknown Error in SelectionBoxViewModel.SelectedRowAsync", ex, MethodBase.GetCurrentMethod()?.Name);
					throw;
				}
				return null;
			}

			return new GridDataRow(this.MUNIXOCONTROL.GetSelectedRowWithMatchingView());
		}

		public async Task ChainedActionsAsync()
		{
			await Helpers.LGuiAPI.InvokeAction
			(
				this.MUNIXOCONTROL,
				() =>
				{
					// Runs ApplySuggestionsAsync under the control's automatic load indicator. The
					// empty callbacks passed after it take no action.
					return Helpers.LGuiAPI.AwaitWithAutomaticLoadIndicator<bool>(this.MUNIXOCONTROL, taskcompletionsource => this.ApplySuggestionsAsync(), 5 * 1000, this);
				},
				(ex) => { },
				() => { },
				false,
				false
			);
		}

		#endregion
	}
}
