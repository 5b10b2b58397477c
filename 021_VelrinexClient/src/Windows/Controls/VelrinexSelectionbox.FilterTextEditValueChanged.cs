/*
 * Debounces filter-box edits, then either consumes a pending one-shot state, restores the pending
 * filter text over a selection, or reinitializes and refreshes the detail view.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox
    {
        private async void FiltertextBox_EditValueChanged(object sender, RoutedEventArgs e)
        {
            IsTyping = true;
            // When the debounce wait returns false, this edit is abandoned and IsTyping stays
            // true.
            if (!await GetOrCreateDebounceHelper().Delay(200))
                return;

            try
            {
                IsTyping = false;
                if (string.IsNullOrEmpty(FiltertextBox.Text))
                    hasFilterText = false;

                // isEnabledState is consumed by a single pass: the selection is cleared and the
                // flag is reset.
                if (isEnabledState)
                {
                    SelectedText = null;
                    isEnabledState = false;
                    return;
                }

                if (!isSearching && !string.IsNullOrEmpty(SelectedText))
                {
                    SelectedText = null;
                    FiltertextBox.Text = PendingFilterText;
                    isEnabledState = false;
                    return;
                }

                if (!isLoaded)
                    return;

                filterChanged = true;
                var valueReset = false;
                // valueReset makes the detail view refresh below even if Initialize leaves
                // SelectedText null.
                if (SelectedText != null && string.IsNullOrEmpty(FiltertextBox.Text))
                {
                    await Initialize();
                    valueReset = true;
                }

                // filterChanged is already set, so suppression skips only the refresh.
                if (IsFilterSuppressed)
                    return;

                if (SelectedText != null || valueReset)
                    await DisplayDetailViewAsync(false, false, true);
            }
            catch (Exception ex)
            {
                this.LogError(ex, nameof(FiltertextBox_EditValueChanged));
            }
        }
    }
}
