using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
	/// <summary>
	/// Runs the workflow transition for the clicked button: confirm, optional password, optional
	/// comment, server call, refresh. Any refusal returns before the server is contacted.
	/// </summary>
	private async Task PerformWorkflowNextState(object sender)
	{
		VelrinexButton button = sender as VelrinexButton;
		if (button == null)
		{
			return;
		}
		// The button's Tag must hold the transition; a button without one does nothing.
		cWorkflowStateMethod workflowStateMethod = button.Tag as cWorkflowStateMethod;
		if (workflowStateMethod == null)
		{
			return;
		}
		string message = string.Format(MResources.Foundation_Workflow_ButtonConfirmCaption, workflowStateMethod.Caption);
		// Both flags are fetched before the confirmation dialog, so the user is only asked after
		// the server answers.
		bool commentAllowed = await IsWorkflowCommentAllowedAsync(workflowStateMethod);
		bool passwordRequired = await IsWorkflowPasswordRequiredAsync(workflowStateMethod);
		// Only an explicit Yes proceeds; No and Cancel are treated the same.
		if (VelrinexMessageBox.Show(message, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
		{
			this.LogDebug("Workflow step not confirmed.", null, "PerformWorkflowNextState");
			return;
		}
		// Stays false when no password is required, and that false is what the server receives.
		bool passwordConfirmed = false;
		if (passwordRequired)
		{
			passwordConfirmed = AskForWorkflowPassword();
			if (!passwordConfirmed)
			{
				this.LogDebug("Workflow password not confirmed.", null, "PerformWorkflowNextState");
				return;
			}
		}
		string comment = string.Empty;
		if (commentAllowed)
		{
			// Item1 tells whether the user confirmed the dialog; a cancelled comment aborts the
			// whole step.
			Tuple<bool, string> commentInput = AskForWorkflowComment();
			if (!commentInput.Item1)
			{
				this.LogDebug("Workflow comment not entered.", null, "PerformWorkflowNextState");
				return;
			}
			comment = commentInput.Item2;
		}
		this.LogDebug($"Workflow step for object {ConnectorDataTable.CurrentGuid}: {workflowStateMethod.Name} starting.", null, "PerformWorkflowNextState");
		await ConnectorDataTable.Connector.ExecuteWorkflowStateMethodAsync(ConnectorDataTable.CurrentGuid, workflowStateMethod.Name, Convert.ToString(ConnectorDataTable.Fields["Number"]), 100d, comment, passwordConfirmed);
		this.LogDebug($"Workflow step for object {ConnectorDataTable.CurrentGuid}: {workflowStateMethod.Name} done.", null, "PerformWorkflowNextState");
		// Reloads using the record number read again after the transition.
		await RefreshWorkflowAsync(Convert.ToString(ConnectorDataTable.Fields["Number"]));
		this.LogDebug("Workflow step refreshed.", null, "PerformWorkflowNextState");
	}

	private bool AskForWorkflowPassword()
	{
		WindowPasswordInput passwordInput = null;
		// The check blocks on the async result, so the dialog waits for each password check before
		// deciding.
		passwordInput = new WindowPasswordInput(this, MResources.Foundation_Workflow_Password_Input_Caption, MResources.Foundation_Workflow_Password_Input_Text, (string s) => CheckPasswordAsync(s).Result, delegate
		{
			MessageBox.Show(passwordInput, MResources.Foundation_Workflow_Password_Input_Password_Wrong, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
		});
		return passwordInput.ShowDialog() == true;
	}
}
