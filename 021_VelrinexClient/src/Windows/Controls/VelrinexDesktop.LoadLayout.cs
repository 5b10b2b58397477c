/*
 * Refreshes the desktop after a layout change: a shown detail view reloads itself, a non-settings
 * element only stops the spinning wheel, drop-down grids are skipped and other grids re-read their
 * records.
 */
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Common.Logging;
using Velrinex.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;


namespace Velrinex.Client.Windows.Controls
{
    using Common.PluginAttribute;
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task LoadLayout(UIElement newElement)
        {
            // Nothing happens until the control is loaded.
            if (!IsLoaded)
                return;
            Focus();

            // While a detail view is the content, newElement is ignored.
            if (Content is VelrinexDetailViewEx detailView)
            {
                await detailView.RefreshAsync();
                return;
            }

            IDesktopUserControlWithSettings control = newElement as IDesktopUserControlWithSettings;
            if (control == null)
            {
                // Only this path stops the wheel; the other paths leave it as it is.
                StopSpinningWheel();
                return;
            }

            // Drop-down grids return here, so the list refresh below never re-reads them.
            if (control is VelrinexGrid grid && grid.GridType == GridType.DropDown)
                return;

            // A list reads its records again; the other settings controls keep what they show.
            if (control is VelrinexGrid listGrid)
                await listGrid.RefreshAsync(false);
        }

        bool Resetting = false;

    }
}
