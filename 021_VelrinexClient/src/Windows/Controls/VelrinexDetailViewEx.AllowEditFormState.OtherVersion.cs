/*
 * Reads from the database whether a workflow state permits editing, and loads layouts through
 * BusyHelper, with a finished dialog, on key presses and tab changes. Key handling first commits a
 * field's pending value, then loads detail with ShowAll taken from next; tab changes load the
 * layout of the sending group.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;


namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
	{
        public async Task<bool> GetAllowEditFormState(cWorkflowStateMethod workflowState)
		{
			cFilter filter = new();
			// The filter matches rows whose state name equals the given state's name.
			filter.Comparisons.Add(new cFilterComparison(nameof(cWorkflowStateMethod.txtCurrentStateName), eFieldComparison.Equal, workflowState.txtCurrentStateName));

			var allowEdit = await GetFieldValueAsync(new cFieldNames() { nameof(cWorkflowStateMethod.txtCurrentStateName), nameof(cWorkflowStateMethod.blnEditAllowed) }, nameof(cWorkflowStateMethod.blnEditAllowed), nameof(cWorkflowStateMethod), filter);

			// Only a string result is parsed, and any other result, null included, yields false;
			// Convert.ToBoolean throws FormatException for text other than true or false.
			if (allowEdit is string allowEditText)
			{
				return Convert.ToBoolean(allowEditText);
			}

			// default value
			return false;
		}

		private async Task HandleKeyAsync(bool next, VelrinexControlField field, KeyEventArgs e)
		{
			var layoutState = new LayoutState();
			layoutState.Owner = this;
			layoutState.ShowAll = next;

			// While busy, the key is ignored and e.Handled stays false.
			if (BusyHelper.IsBusy)
			{
				return;
			}

			if (field != null && field.HasPendingChanges)
			{
				await field.CommitValueAsync();
			}

			await BusyHelper.ExecuteTask(layoutState.LoadDetailAsync, showFinishedDialog: true);

			// The key is marked handled only after the load finishes.
			e.Handled = true;
		}

		private async void LayoutGroup_SelectedTabChildChanged(object sender, ValueChangedEventArgs<FrameworkElement> e)
		{
			var layoutContext = new LayoutContext();
			layoutContext.Owner = this;
			layoutContext.Group = sender;

			// In an async void handler no exception can reach a caller, so it is logged here.
			try
			{
				if (isDisposed)
				{
					return;
				}

				// Nothing loads when no tab child is selected.
				if ((layoutContext.Group as LayoutGroup)?.SelectedTabChild != null)
				{
					await BusyHelper.ExecuteTask(layoutContext.LoadLayoutAsync, showFinishedDialog: true);
				}
			}
			catch (Exception exc)
			{
				Velrinex.Client.Common.Logging.MxLogger.OutputLog(this, exc, null, true, global::Common.Logging.LogLevel.Error, nameof(LayoutGroup_SelectedTabChildChanged));
			}
		}
	}
}
