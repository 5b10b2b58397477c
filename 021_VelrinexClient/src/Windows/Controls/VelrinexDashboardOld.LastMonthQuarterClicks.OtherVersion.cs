/*
 * Makes the dashboard's period toggles act as one exclusive choice for three of the periods: each
 * click handler unchecks every other period toggle and then reloads the dashboard data only if its
 * own toggle is left checked. The handlers share no state beyond the toggles' IsChecked values,
 * and LoadDashboardDataAsync is awaited on the UI thread after the other toggles have been
 * cleared.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Managers;
using Velrinex.DataLayer.Materialization.Managers.Connectors;
using Velrinex.Types.Types1.Helpers;
using Velrinex.Types.Types2;
using Velrinex.Types.Types2.EntityManager;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDashboardOld.xaml
    /// </summary>
    public partial class VelrinexDashboardOld
    {
        /// <summary>
        /// InitializeComponent creates the XAML-defined toggles, so it must run before any handler
        /// reads or writes the tb fields.
        /// </summary>
        public VelrinexDashboardOld()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the other ten period toggles so that at most one stays selected, whichever was
        /// active before.
        /// </summary>
        private async void tbLast4Years_Click(object sender, RoutedEventArgs e)
        {
            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;

            // Convert.ToBoolean maps a null IsChecked to false, so an unchecked or indeterminate
            // toggle triggers no load.
            if (Convert.ToBoolean(tbLast4Years.IsChecked))
            {
                await LoadDashboardDataAsync();
            }
        }

        /// <summary>
        /// Same pattern as the other handlers, leaving only tbLastMonth untouched.
        /// </summary>
        private async void tbLastMonth_Click(object sender, RoutedEventArgs e)
        {
            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            if (Convert.ToBoolean(tbLastMonth.IsChecked))
            {
                await LoadDashboardDataAsync();
            }
        }

        /// <summary>
        /// Same pattern, leaving only tbLastQuarter untouched; if this toggle ends up unchecked, no
        /// period stays selected and the data is not reloaded.
        /// </summary>
        private async void tbLastQuarter_Click(object sender, RoutedEventArgs e)
        {
            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            if (Convert.ToBoolean(tbLastQuarter.IsChecked))
            {
                await LoadDashboardDataAsync();
            }
        }
    }
}
