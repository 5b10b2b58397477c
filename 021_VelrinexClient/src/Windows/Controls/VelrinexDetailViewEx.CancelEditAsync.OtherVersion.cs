/*
 * Cancels an in-progress edit. A new record is reset and its view closed, or only cleared in
 * design mode. An existing record is reset, then reloaded, or cleared in design mode.
 */
using System.Threading.Tasks;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    public async Task CancelEditAsync(bool fromDesignMode)
    {
        // Cleared on entry, so the early return leaves it false; only the AddNew path sets it true
        // again, and it stays true after the method returns.
        IgnoreChanges = false;
        if (EditMode == eDataSetEditMode.None)
        {
            this.LogDebug("Cancel edit skipped.", null, nameof(CancelEditAsync));
            return;
        }

        this.LogDebug("Cancelling edit.", null, nameof(CancelEditAsync));
        if (EditMode == eDataSetEditMode.AddNew)
        {
            IgnoreChanges = true;
            await DetailView.ResetAsync(true);
            if (fromDesignMode)
            {
                DetailView.DataItem = null;
            }
            else
            {
                if (ParentContainer != null)
                {
                    ParentContainer.ForceClose = true;
                }

                await CloseAsync();
            }

            // The caption is emptied in both AddNew branches, including after CloseAsync.
            TabCaption = string.Empty;
        }
        else
        {
            await DetailView.ResetAsync(true);
            if (!fromDesignMode)
            {
                // The reset comes first, so the reload starts from a cleared view.
                await ReloadAsync(true, true);
            }
            else
            {
                DetailView.DataItem = null;
            }
        }

        this.LogDebug("Edit cancelled.", null, nameof(CancelEditAsync));
    }
}
