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

    private LoadingTaskQueue? loadingQueue;

    /// <summary>
    /// Runs the control's loads one after the other, so a refresh started while an earlier one
    /// still runs fills the editor after it.
    /// </summary>
    private LoadingTaskQueue LoadingQueue => loadingQueue ??= new LoadingTaskQueue(this);

    /// <summary>
    /// True while a refresh is loading the field's value into the editor.
    /// </summary>
    public bool IsLoading { get; private set; }

    private void SetLoading(bool loading)
    {
        IsLoading = loading;
    }

    private sealed class LoadingTaskQueue
    {
        private readonly VelrinexControlField owner;
        private Task last = Task.CompletedTask;

        public LoadingTaskQueue(VelrinexControlField owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Queues the work behind the loads already queued; with endLoading the control's loading
        /// state ends when the work has run.
        /// </summary>
        public Task RunAsync(Func<Task> work, bool endLoading)
        {
            last = RunAfterAsync(last, work, endLoading);
            return last;
        }

        private async Task RunAfterAsync(Task previous, Func<Task> work, bool endLoading)
        {
            try
            {
                await previous;
            }
            catch
            {
                // The earlier load reported its own failure to its caller.
            }

            try
            {
                await work();
            }
            finally
            {
                if (endLoading)
                    owner.SetLoading(false);
            }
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
