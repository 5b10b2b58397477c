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
