/*
 * Handles the quarter period toggle, which clears the other period toggles and reloads data, and
 * two supplier filter toggles, which apply their filter and reload unless dashboard mode is 2.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls {
	public partial class VelrinexDashboardOld : UserControl, IDisposable
	{
		private async void tbQuarter_Checked(object sender, RoutedEventArgs e) {
			tbDay.IsChecked = false;
			tbWeek.IsChecked = false;
			tbMonth.IsChecked = false;
			tbYear.IsChecked = false;
			tbLastMonth.IsChecked = false;
			tbLastQuarter.IsChecked = false;
			tbLastYear.IsChecked = false;
			tbLast2Years.IsChecked = false;
			tbLast3Years.IsChecked = false;
			tbLast4Years.IsChecked = false;

			// A null IsChecked converts to false, so data loads only while the quarter toggle is
			// on.
			if (Convert.ToBoolean(tbQuarter.IsChecked)) {
				await LoadDashboardDataAsync();
			}
		}

		private async void tbSupplierGroups_Checked(object sender, RoutedEventArgs e) {
			if (DashboardMode != 2) {
				SelectFilterButton(tbSupplierGroups);

				// Awaited first, so the data load starts only after the filter items finish.
				await LoadFilterItemsAsync();

				await LoadDashboardDataAsync();
			}
			else {
				// In mode 2 the toggle is switched back off, so it does not stay checked.
				if (tbSupplierGroups.IsChecked == true) {
					tbSupplierGroups.IsChecked = false;
				}

				ShowFilterNotAvailable();
			}
		}

		private async void tbSuppliers_Checked(object sender, RoutedEventArgs e) {
			if (DashboardMode != 2) {
				SelectFilterButton(tbSuppliers);

				await LoadFilterItemsAsync();

				await LoadDashboardDataAsync();
			}
			else {
				// Same mode 2 rule as the supplier groups handler.
				if (tbSuppliers.IsChecked == true) {
					tbSuppliers.IsChecked = false;
				}

				ShowFilterNotAvailable();
			}
		}
	}
}
