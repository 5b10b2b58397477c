using Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexControlField : IFormDesignerControl, IFormDesignerControlWithFont, ITransversableElement
{
    public async Task ValidateAsync(VelrinexControlField cf)
    {
        // With no handler attached, the null-conditional falls back to a completed task, so
        // validation succeeds without doing anything.
        await (ControlFieldValidate?.Invoke(cf) ?? Task.CompletedTask);
    }

    /// <summary>
    /// As an async void event handler, any exception escaping here could not be awaited by the
    /// caller, so the whole body is wrapped and failures are logged instead.
    /// </summary>
    private async void ButtonPhone_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (dataField == null)
                return;

            var e2 = new EventBeforePhoneCall(dataField.Name, dataField.Attributes.XmlNode, dataField.EntityTypeId, Text, ControlFieldManager.CurrentUser);
            await EventDispatcher.RaiseAsync(this, e2, "STRING_184004");
            // A listener that takes over supplies its own number; a blank or whitespace-only
            // number means no call is placed.
            if (e2.InhibitFurtherProcessing)
            {
                if (e2.PhoneNumber.Trim() != string.Empty)
                    dataField.PhoneHandler.Call(e2.PhoneNumber, true);
            }
            else
            {
                await dataField.PhoneHandler.CallAsync(dataField.Attributes.XmlNode, dataField.EntityTypeId, Value, true);
            }
        }
        catch (Exception ex)
        {
            this.Log(ex, null, true, LogLevel.Error, "STRING_184038");
        }
    }

    private async void Refresh()
    {
        try
        {
            // Before the control is set up, a refresh does nothing.
            if (!isInitialized)
                return;

            SetLoading(true);
            await LoadingQueue.RunAsync(RunStartupAsync, true);
        }
        catch (Exception ex)
        {
            this.LogError(ex, "STRING_184092");
        }
    }

    /// <summary>
    /// Shows the bound field's value in the control's text editor (the Value setter leaves a
    /// bound field alone, so a refresh writes the editor directly). As in the Value setter,
    /// isInitialized is off while the editor is filled, so the shown value is not taken as an edit.
    /// </summary>
    private Task RunStartupAsync()
    {
        isInitialized = false;
        try
        {
            SetText(Convert.ToString(dataField?.Value));
        }
        finally
        {
            isInitialized = true;
        }
        return Task.CompletedTask;
    }
}
