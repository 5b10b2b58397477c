/*
 * Filters the selection box's records and handles clicks on its filter button. In custom mode,
 * filtering goes straight to the detail view. Otherwise, handlers of a BeforeSelectRecord event
 * may cancel it first, and the detail view is shown only if the popup grid is hidden. The button
 * handler catches and logs exceptions, because an async void method cannot pass them to its
 * caller.
 */
using Velrinex.Client.Common.Logging;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        private async Task FilterRecordsAsync()
        {
            if (IsCustomMode)
            {
                await DisplayDetailViewAsync(false, true, true);
                return;
            }

            bool cancel = false;
            if (detailView != null)
            {
                string fieldPath = Source.FieldName;
                // The table name is the field name up to its first dot, so "Orders.Customer"
                // selects the "Orders" table. The current filter text goes along with it.
                var beforeSelect = new VelrinexDetailViewEx.EventBeforeSelectRecord(
                    detailView,
                    detailView.DataSource,
                    detailView.DataSource.Tables[fieldPath.Substring(0, fieldPath.IndexOf('.'))],
                    FiltertextBox.Text);
                await Owner.Connector.RaiseEventAsync(this, beforeSelect, "BeforeSelectRecord");
                // Handlers signal a veto by setting Cancel, which stops filtering before
                // PrepareFilter runs.
                cancel = beforeSelect.Cancel;
                beforeSelect = null;
            }

            if (cancel)
            {
                return;
            }

            PrepareFilter();
            // When the popup grid is already visible, the prepared filter is kept and the detail
            // view is not displayed again.
            if (popupGrid.IsVisible)
            {
                return;
            }

            await DisplayDetailViewAsync(true, false, true);
        }

        private async void FilterButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.LogTrace("FilterButton_MouseUp started", null, null, "FilterButton_MouseUp");
            try
            {
                if (IsCustomMode)
                {
                    await HandleFilterButtonMouseUpAsync(e);
                }
                else
                {
                    // While the dropdown is open, the click is ignored.
                    if (isDropdownOpen)
                    {
                        return;
                    }

                    if (popupGrid != null && popupGrid.IsVisible)
                    {
                        ShowPopup(true);
                    }
                    else
                    {
                        await OpenPopupAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogException(ex, null, true, global::Common.Logging.LogLevel.Error, "FilterButton_MouseUp");
            }
            this.LogTrace("FilterButton_MouseUp finished", null, null, "FilterButton_MouseUp");
        }
    }
}
