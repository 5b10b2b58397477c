/*
 * Applies a pending filter change once, either by refreshing the detail view while the drop-down
 * is open or by copying the pending text into the filter box, with isLoaded false meanwhile.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl
    {
        public delegate void OpenRecordInDetailViewEventHandler(object sender, VelrinexSelectionbox.OpenRecordInDetailViewEventArgs e);

        private delegate void FilterCallback();

        public async Task AsynchronousSearch()
        {
            isLoaded = false;
            try
            {
                if (IsDropDownOpen)
                {
                    if (filterChanged)
                    {
                        // Clearing before the await means a filter change made during the refresh
                        // stays flagged for the next call.
                        filterChanged = false;
                        await DisplayDetailViewAsync(true, false, false);
                    }
                }
                else if (filterChanged)
                {
                    // With the drop-down closed, only the text is updated and no view is loaded.
                    FiltertextBox.Text = PendingFilterText;
                    filterChanged = false;
                }
            }
            finally
            {
                // The finally block restores isLoaded even when the refresh throws.
                isLoaded = true;
            }
        }
    }
}
