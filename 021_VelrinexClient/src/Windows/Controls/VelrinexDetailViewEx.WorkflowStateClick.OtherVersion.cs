/*
 * Runs the methods tied to a workflow state when its button in the detail view is clicked. The
 * click handler finds the state from the button's name. For each of that state's methods it first
 * validates, checking a password built from constant confirm fields, and then applies it by
 * running the method's Lua code, with an optional password prompt and a record save. A failed
 * method stops later ones unless they allow continuing on error.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Texts;
using Velrinex.Database;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings,
    ILuaExtensionContainer
{
    private async void ButtonWorkflowState_Click(object sender, RoutedEventArgs e)
    {
        // Starts true so the first method always runs.
        var worked = true;

        if (sender is VelrinexButton button && WorkflowState != null)
        {
            // Drops six characters from each end of the button name, so names need at least 12
            // characters; for example "abcdefStatusuvwxyz" yields "Status".
            var name = button.Name.Remove(button.Name.Length - 6).Substring(6);
            var workflowState = WorkflowState.Cast<cWorkflowState>().FirstOrDefault(wfs => wfs.Name == name);

            if (workflowState != null)
            {
                var wait = new Wait();
                wait.Start();

                var methods = WorkflowStateMethod.Cast<cWorkflowStateMethod>()
                    .Where(wsm => wsm.WorkflowStateMethodWorkflowStateFID == workflowState.ID);

                foreach (var wsm in methods)
                {
                    // After a failure, a method still runs only when its InterruptOnError is 0,
                    // and its result overwrites worked, so a later success lets the following
                    // methods run again. The && skips applying when validation fails.
                    if (worked || wsm.InterruptOnError == 0)
                        worked = await ValidateWorkflowStateAsync(wsm) && await ApplyWorkflowStateAsync(wsm);
                }

                wait.Close();
            }
        }
    }

    /// <summary>
    /// Returns true only when the dialog closes with a true result; CheckFunction verifies the
    /// typed password and CheckFailedAction shows the wrong-password text.
    /// </summary>
    bool ShowPasswordDialog()
    {
        var window = new WindowPasswordInput(String.Empty, "Bitte Aktionspasswort eingeben:");
        window.CheckFunction = password => WindowPasswordHelper.CheckPassword(this, password, true);
        window.CheckFailedAction = () => window.ErrorMessage(Texts.GetText(EnumTexts.WrongPassword));

        return window.ShowDialog() == true;
    }

    /// <summary>
    /// Runs the check through the Dispatcher so it executes on the control's UI thread.
    /// </summary>
    private async Task<bool> CheckPasswordAsync(string password) =>
        await Dispatcher.InvokeAsync(() => WindowPasswordHelper.CheckPassword(this, password, true));

    async Task<bool> ApplyWorkflowStateAsync(cWorkflowStateMethod wsm)
    {
        // Clears the flag and variables so that nothing carries over from the previous method.
        isVarInputNeeded = false;
        vars.Clear();
        var luaTaskFormIdCriteria = string.Empty;

        if (cLuaCodes.GetValue(wsm.WorkflowStateMethodLuaCodeFID, luaCodeFieldNames.Key, true) is cBit b && b.Value)
        {
            if (!ShowPasswordDialog())
                return false;
        }

        // Task form criteria are passed on only when the stored value contains a '|'; otherwise
        // the empty string is used.
        if (cLuaCodes.GetValue(wsm.WorkflowStateMethodLuaCodeFID, luaCodeFieldNames.TaskFormIdCriteria, true) is string s && s.Contains('|'))
            luaTaskFormIdCriteria = s;

        var additionalData = await GetFieldValue(cFieldNames.AdditionalData,
            nameof(cWorkflowState.AdditionalData),
            Tables.sWorkflowState,
            ConnectorDataTable.GetFilter(cFieldNames.ID).And(Database.CreateCondition(Database.CreateColumn(nameof(cWorkflowState.ID)), EnumDBComparer.Equals, TableWorkflowStates.Current[nameof(cWorkflowState.ID)])));

        // The record is saved only when the Lua result is ExecuteAfter.
        if (CLuaSystem.GetLuaCompileResult(
                wsm.WorkflowStateMethodLuaCodeFID,
                Tables.sWorkflowStateMethod,
                additionalData.FakeNull() as byte[],
                Database,
                DataLayerCore,
                vars,
                luaTaskFormIdCriteria: luaTaskFormIdCriteria,
                taskHideFormOfForm: _parentWindow) == EnumLuaCodeResult.ExecuteAfter)
            await UpdateRecordAsync(true);

        // Reports failure when the Lua run left isVarInputNeeded set.
        return !isVarInputNeeded;
    }

    private async Task<bool> ValidateWorkflowStateAsync(cWorkflowStateMethod wsm)
    {
        var confirmData = Actions.cEvents.GetValue(wsm.WorkflowStateMethodEventFID, EventFieldNames.ConfirmData) as byte[];

        if (confirmData?.Length > 0)
        {
            // Each field's value forms part of the password only when every field is a constant;
            // the values "ab" and "12" give "ab12". Any other case, including missing or empty
            // data, passes.
            var columns = confirmData.Get<Field[]>();

            if (columns.All(field => field.Type == FieldReferenceType.Constant))
            {
                var concat = String.Join("", columns.Select(field => field.Value));

                return await CheckPasswordAsync(concat);
            }
        }

        return true;
    }

    private async Task<object> GetFieldValue(cFieldNames fn, string field, string objectName, cFilter filter) =>
        await Database.GetFieldValueAsync(fn, field, objectName, filter);

}
