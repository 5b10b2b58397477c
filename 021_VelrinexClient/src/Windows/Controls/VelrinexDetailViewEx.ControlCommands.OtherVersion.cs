/*
 * Dispatches a control's command by its Tag text. Any pending edit is ended first, then the
 * matching save, close, refresh, delete or other operation runs, and debug entries are logged
 * before and after.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : IDatabaseObjectContainer
    {
        /// <summary>
        /// Runs the command that is stored in the tag of the given control.
        /// </summary>
        /// <param name="context">The control that requested the command.</param>
        private async Task RunControlCommandAsync(object context)
        {
            this.LogDebug("String237024", null, "String216428");
            // Awaited before the Control check, so any pending edit ends even when the context is
            // not a Control and no command runs.
            await EndCurrentEditAsync();

            // A context that is not a Control becomes null here, and the method skips straight to
            // the closing log entry.
            var control = context as Control;
            if (control != null)
            {
                // A Tag text that matches no case falls through without any action.
                switch (control.Tag.ToString())
                {
                    case "String97084":
                        await PrintAsync();
                        break;
                    case "String97134":
                        await AddNewAsync();
                        break;
                    case "String97170":
                        // The data is refreshed only when the save reports success and the view
                        // has returned to no edit mode; a failed save leaves the data as it is.
                        if (await SaveChangesAsync(false) && EditMode == eDataSetEditMode.None)
                            await DataLayer.RefreshAsync();
                        break;
                    case "String97212":
                        // The view is closed only after a successful save.
                        if (await SaveChangesAsync(true))
                            CloseView();
                        break;
                    case "String97236":
                        if (await SaveChangesAsync(false) && EditMode == eDataSetEditMode.None)
                        {
                            // The host window is optional; when present it is flagged as
                            // close-requested before the view closes.
                            if (HostWindow != null)
                                HostWindow.SetCloseRequested(true);
                            await CloseViewAsync();
                        }
                        break;
                    case "String97276":
                        await CopyAsync();
                        break;
                    case "String97306":
                        await DeleteAsync(false);
                        break;
                    case "String97334":
                        await DataLayer.ReloadAsync();
                        break;
                    case "String97362":
                        await ShowHistoryAsync();
                        break;
                    case "String97388":
                        // The command settings are looked up with the same Tag text that selected
                        // this case.
                        await DataLayer.ExecuteCommandAsync(
                            DataLayer.GetCurrentObject(true),
                            GetCommandSettings("String97388"),
                            false,
                            false,
                            true);
                        break;
                    case "String97566":
                        await DataLayer.RefreshAsync();
                        break;
                    // Closes without saving, unlike the save-and-close cases above.
                    case "String97594":
                        if (HostWindow != null)
                            HostWindow.SetCloseRequested(true);
                        await CloseViewAsync();
                        break;
                }
            }

            this.LogDebug("String237142", null, "String216428");
        }
    }
}
