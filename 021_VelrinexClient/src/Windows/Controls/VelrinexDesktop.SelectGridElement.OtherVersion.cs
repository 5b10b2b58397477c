/*
 * Brings a desktop element to the front and makes it the active UI, sending elements flagged for
 * in-box detail to the shared box detail view instead.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task SelectGridElement(UIElement element, bool cacheActiveElement = false)
        {
            var grid = element as VelrinexGrid;
            var detail = element as VelrinexDetailViewEx;
            // When a flagged element finds BoxDetail null, it falls through to the normal grid
            // handling below.
            if ((grid != null && grid.ShowInBoxDetail) || (detail != null && detail.ShowInBoxDetail))
            {
                if (this.BoxDetail != null)
                {
                    await this.SetDesktopUi(this.BoxDetail, false, false);
                    this.UpdateDesktopState();
                    return;
                }
            }

            if (grid != null && grid.HasHostControl)
            {
                // A hosted grid is reordered and activated through its host control, not the grid
                // itself.
                element = grid.HostControl;
            }

            if (this.GridDesktop == null)
            {
                return;
            }

            // Removing then re-adding moves the element to the end of Children, so it draws above
            // earlier siblings with equal z-index.
            this.GridDesktop.Children.Remove(element);
            this.GridDesktop.Children.Add(element);
            await this.SetDesktopUi(element, false, cacheActiveElement);
            this.UpdateDesktopState();
        }
    }
}
