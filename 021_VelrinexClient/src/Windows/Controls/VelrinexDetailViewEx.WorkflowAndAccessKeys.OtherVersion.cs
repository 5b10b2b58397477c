/*
 * Handles the detail view's workflow step buttons and the Alt-key shortcuts for its toolbar
 * buttons. A workflow click reads the cWorkflowStateMethod from the button's Tag and asks for
 * confirmation, then a password and a comment when required. It then sends the step for the
 * current record to the server connector and reloads the workflow by the record's Number field.
 * ApplyButtonText and ApplySpinningWheelText pass captions to RegisterAccessKey, which fills the
 * shared controlsByKey map and attaches one KeyDown handler. That handler turns the pressed key
 * into a character with the Windows keyboard layout and clicks the matching control.
 */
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
using System.Linq;
using System.Text;
using System.Windows.Input;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Texts;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
{
	private async Task PerformWorkflowNextState(object sender)
	{
		// Returns silently when the sender is not a VelrinexButton or carries no
		// cWorkflowStateMethod.
		VelrinexButton button = sender as VelrinexButton;
		if (button == null)
		{
			return;
		}
		cWorkflowStateMethod workflowStateMethod = button.Tag as cWorkflowStateMethod;
		if (workflowStateMethod == null)
		{
			return;
		}
		string message = string.Format(MResources.Foundation_Workflow_ButtonConfirmCaption, workflowStateMethod.Caption);
		// Both flags are fetched before any dialog, so the order is fixed: confirm, then password,
		// then comment; cancelling any of them ends without a server call.
		bool commentAllowed = await IsWorkflowCommentAllowedAsync(workflowStateMethod);
		bool passwordRequired = await IsWorkflowPasswordRequiredAsync(workflowStateMethod);
		// Only Yes proceeds; No and Cancel both abort.
		if (VelrinexMessageBox.Show(message, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
		{
			this.LogDebug("Workflow step not confirmed.", null, "PerformWorkflowNextState");
			return;
		}
		// Stays false when no password is required and is passed to the server as such.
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
			// Item1 tells whether the comment dialog was accepted and Item2 holds the text; the
			// comment stays empty when comments are not allowed.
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
		// Runs only after the server step completes, using the same Number value.
		await RefreshWorkflowAsync(Convert.ToString(ConnectorDataTable.Fields["Number"]));
		this.LogDebug("Workflow step refreshed.", null, "PerformWorkflowNextState");
	}

	private bool AskForWorkflowPassword()
	{
		WindowPasswordInput passwordInput = null;
		// passwordInput is declared before construction so the wrong-password callback can use it
		// as owner of its message box; the checker waits on CheckPasswordAsync synchronously.
		passwordInput = new WindowPasswordInput(this, MResources.Foundation_Workflow_Password_Input_Caption, MResources.Foundation_Workflow_Password_Input_Text, (string s) => CheckPasswordAsync(s).Result, delegate
		{
			MessageBox.Show(passwordInput, MResources.Foundation_Workflow_Password_Input_Password_Wrong, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
		});
		// Closing the dialog yields false or null, both treated as not confirmed.
		return passwordInput.ShowDialog() == true;
	}


    private void InitializeButtons(FrameworkElement? element = null)
    {
        // Clearing first keeps repeated calls from stacking buttons; the twelve buttons follow the
        // listed order, not the text numbering (08 after 04, 05 after 07, 10 last).
        StackPanelButtons.Children.Clear();
        ClearButtonViewModels(Entries);

        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction01), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction02), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction03), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction04), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction08), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction06), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction07), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction05), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction09), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction11), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction12), element);
        AddToolButton("", Texts.GetText(EnumTexts.DetailViewAction10), element);
    }

    private void ApplyButtonText(VelrinexButton button)
    {
        var text = string.Empty;
        // Prefers the Text of AccessText content and falls back to the content's string form; with
        // null content the text stays empty, which RegisterAccessKey skips.
        var accessText = button.Content as AccessText;

        if (accessText != null && accessText.Text.Contains(""))
            text = accessText.Text;
        else if (button.Content != null && button.Content.ToString().Contains(""))
            text = button.Content.ToString();

        RegisterAccessKey(button, text);
    }

    private void ApplySpinningWheelText(SpinningWheelButton button)
    {
        // Content must be set, because ToString is called on it directly.
        RegisterAccessKey(button, button.Content.ToString());
    }

    private void RegisterAccessKey(Control control, string text)
    {
        if (string.IsNullOrEmpty(text))
            return;

        var index = text.IndexOf("", StringComparison.Ordinal);

        // Texts where nothing follows the marker position register no key.
        if (index + 1 >= text.Length)
            return;

        var key = text[index + 1];

        // The first control registered for a character wins and later ones are ignored; characters
        // are compared case-sensitively.
        if (controlsByKey.ContainsKey(key))
            return;

        controlsByKey.Add(key, control);
        // Removing before adding keeps a single subscription however many keys are registered.
        KeyDown -= OnAccessKeyPressed;
        KeyDown += OnAccessKeyPressed;
    }

    private void OnAccessKeyPressed(object sender, KeyEventArgs e)
    {
        // Only Alt combinations count; while Alt is held, WPF reports the real key in SystemKey.
        if (!Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.RightAlt))
            return;

        // The converted character depends on the live keyboard state, so Shift changes which entry
        // matches.
        foreach (var pair in controlsByKey.Where(pair => pair.Key == GetCharFromKey(e.SystemKey)))
            ButtonClicked(pair.Value, new RoutedEventArgs());
    }

    /// <summary>
    /// Returns a space when the key produces no character.
    /// </summary>
    public static char GetCharFromKey(Key key)
    {
        var ch = ' ';

        var virtualKey = KeyInterop.VirtualKeyFromKey(key);
        var keyboardState = new byte[256];
        GetKeyboardState(keyboardState);

        var scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);
        var stringBuilder = new StringBuilder(2);

        // ToUnicode returns -1 for a dead key, 0 for no translation, and 1 or more for produced
        // characters; only the first character is used.
        var result = ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);

        switch (result)
        {
            case -1:
                break;
            case 0:
                break;
            case 1:
                ch = stringBuilder[0];
                break;
            default:
                ch = stringBuilder[0];
                break;
        }

        return ch;
    }
}
