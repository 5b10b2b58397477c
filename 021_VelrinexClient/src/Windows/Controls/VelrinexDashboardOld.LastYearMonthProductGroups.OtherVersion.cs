/*
 * Period toggles act as an exclusive group: checking one clears the rest and reloads the
 * dashboard, while a product-group change reloads products, then the dashboard.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld : UserControl
    {
        private async void tbLastYear_Checked(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked to false raises Unchecked, not Checked, on those toggles, so their
            // Checked handlers start no load.
            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;

            // Load only if this toggle is still checked after the others were cleared.
            if (tbLastYear.IsChecked == true)
                await LoadDashboardDataAsync();
        }

        private async void tbMonth_Checked(object sender, RoutedEventArgs e)
        {
            // Until the control has loaded, checking this toggle neither clears the others nor
            // starts a load.
            if (!IsLoaded)
                return;

            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbYear.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            if (tbMonth.IsChecked == true)
                await LoadDashboardDataAsync();
        }

        private async void tbProductGroups_Changed(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded)
                return;

            ResetFilter(tbProductGroups);
            // Both loads are awaited in turn, so the dashboard load begins only after products
            // finish loading.
            await LoadProductsAsync();
            await LoadDashboardDataAsync();
        }
    }
}
