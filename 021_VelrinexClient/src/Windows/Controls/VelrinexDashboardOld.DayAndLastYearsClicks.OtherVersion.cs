/*
 * Three toolbar click handlers make the dashboard's period toggles behave as a single-choice
 * group. Each handler unchecks every other period toggle, then reloads the dashboard only if its
 * own toggle is still checked. A click that unchecks the active toggle leaves no period selected
 * and does not reload.
 */
using DevExpress.Xpf.Bars;
using System;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
        private async void tbDay_ItemClick(object sender, ItemClickEventArgs e)
        {
            tbWeek.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast2Years.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            // IsChecked may be null, and Convert.ToBoolean turns null into false, so a null toggle
            // skips the reload.
            if (Convert.ToBoolean(tbDay.IsChecked))
            {
                // As an async void handler, it returns to the toolbar at this await, and a failure
                // in the load surfaces on the UI context.
                await LoadDashboardDataAsync();
            }
        }

        private async void tbLast2Years_ItemClick(object sender, ItemClickEventArgs e)
        {
            tbDay.IsChecked = false;
            tbWeek.IsChecked = false;
            tbQuarter.IsChecked = false;
            tbMonth.IsChecked = false;
            tbYear.IsChecked = false;
            tbLastMonth.IsChecked = false;
            tbLastQuarter.IsChecked = false;
            tbLastYear.IsChecked = false;
            tbLast3Years.IsChecked = false;
            tbLast4Years.IsChecked = false;

            if (Convert.ToBoolean(tbLast2Years.IsChecked))
            {
                await LoadDashboardDataAsync();
            }
        }

        private async void tbLast3Years_ItemClick(object sender, ItemClickEventArgs e)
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
            tbLast4Years.IsChecked = false;

            // Each handler reads only its own toggle, because it has just cleared all the others.
            if (Convert.ToBoolean(tbLast3Years.IsChecked))
            {
                await LoadDashboardDataAsync();
            }
        }
    }
}
