/*
 * Makes the week and year toggles part of an exclusive period group: each handler clears the other
 * period toggles, then reloads the dashboard only if its own toggle ended up checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
        private async void TbWeek_Click(object sender, RoutedEventArgs e)
        {
            // The clicked toggle is left out, so it is the only period that can still be checked
            // before any reload.
            tbDay.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            // Clicking a checked toggle unchecks it, which skips the reload and leaves no period
            // selected.
            if (tbWeek.IsChecked == true)
                await LoadDashboardDataAsync();
        }

        private async void TbYear_Click(object sender, RoutedEventArgs e)
        {
            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbMonth.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            // As with week, a false or null state skips the reload.
            if (tbYear.IsChecked == true)
                await LoadDashboardDataAsync();
        }
    }
}
