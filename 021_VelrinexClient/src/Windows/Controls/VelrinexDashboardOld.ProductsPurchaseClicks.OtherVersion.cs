/*
 * Handles clicks on three dashboard toggle buttons. Each click activates its button, then awaits
 * the product filter followed by the purchase product filter. The two purchase handlers skip this
 * in Design mode: they uncheck their button and show a hint instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    ///     Interaction logic for VelrinexDashboardOld.xaml
    /// </summary>
    public partial class VelrinexDashboardOld : UserControl, IDisposable
    {
        /// <summary>
        /// Unlike the purchase handlers, this one does not check Mode, so it also applies the
        /// filters in Design mode.
        /// </summary>
        private async void TbProducts_OnClick(object sender, RoutedEventArgs e)
        {
            ActivateToggleButton(tbProducts);
            await ApplyProductFilter();
            await ApplyPurchaseProductFilter();
        }

        private async void TbPurchaseProductGroups_OnClick(object sender, RoutedEventArgs e)
        {
            if (Mode != DashboardMode.Design)
            {
                ActivateToggleButton(tbPurchaseProductGroups);
                await ApplyProductFilter();
                await ApplyPurchaseProductFilter();
            }
            else
            {
                // A toggle button changes its checked state before Click fires, so it is reset
                // here to stay unchecked while in Design mode.
                if (tbPurchaseProductGroups.IsChecked == true)
                {
                    tbPurchaseProductGroups.IsChecked = false;
                }

                ShowDesignModeHint();
            }
        }

        private async void TbPurchaseProducts_OnClick(object sender, RoutedEventArgs e)
        {
            if (Mode != DashboardMode.Design)
            {
                ActivateToggleButton(tbPurchaseProducts);
                await ApplyProductFilter();
                await ApplyPurchaseProductFilter();
            }
            else
            {
                // Same reset as the purchase groups button, so this button cannot stay checked in
                // Design mode.
                if (tbPurchaseProducts.IsChecked == true)
                {
                    tbPurchaseProducts.IsChecked = false;
                }

                ShowDesignModeHint();
            }
        }
    }
}
